using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ASM970.Lib.Common;

namespace ASM970.Lib.XML
{
    /// <summary>
    /// Result of a request for the system's XML. ErrorCode -1 means the data could not be had.
    /// </summary>
    public class ResultDat
    {
        public int ErrorCode { get; set; }
        public string XmlData { get; set; }
    }

    /// <summary>
    /// Reads the system's XML as the server delivered it to the client's cache folder,
    /// &lt;CacheFilePath&gt;cache.
    /// </summary>
    public class XMLServerInfo
    {
        private const string CTRL_INFO_FILE = "ctrlinfo.xml";
        private const string UNIT_INFO_FILE = "unitinfo.xml";
        private const string HLS_STATUS_FILE = "_hlsstatus.xml";

        public XMLServerInfo()
        {
            CacheFilePath = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Folder that holds the cache folder. It ends with a separator, as callers append
        /// "cache\\" to it.
        /// </summary>
        public string CacheFilePath { get; set; }

        /// <summary>
        /// CtrlInfo: the controllers' ClientMon elements and, on the root, the home unit's settings.
        /// </summary>
        public ResultDat getServerInfomation
        {
            get { return readCacheFile(CTRL_INFO_FILE); }
        }

        /// <summary>
        /// Home unit, from the root of ctrlinfo.xml; 0 when it can't be read.
        /// </summary>
        public short UnitID
        {
            get
            {
                short unitID;
                short.TryParse(getRootAttribute("UnitID"), out unitID);
                return unitID;
            }
        }

        public string GlobalCamNumbering
        {
            get { return getRootAttribute("GlobalCamNumbering"); }
        }

        public string iPROSetup
        {
            get { return getRootAttribute("iPROSetup"); }
        }

        /// <summary>
        /// The unit list, or one unit's areas, cameras, monitors, recorders or backup recorders.
        /// </summary>
        /// <param name="kind">eDATE_KIND</param>
        /// <param name="option">not used; 0 in every caller</param>
        /// <param name="unitID">unit of the list</param>
        public ResultDat getStructureList(int kind, int option, int unitID)
        {
            switch ((eDATE_KIND)kind)
            {
                case eDATE_KIND.UNIT:
                    return readCacheFile(UNIT_INFO_FILE);
                case eDATE_KIND.AREA:
                    return readCacheFile(unitID + "_areainfo.xml");
                case eDATE_KIND.CAMERA:
                    return readCacheFile(unitID + "_camerainfo.xml");
                case eDATE_KIND.MONITOR:
                    return readCacheFile(unitID + "_monitorinfo.xml");
                case eDATE_KIND.RECORDER:
                    return readCacheFile(unitID + "_recorderinfo.xml");
                case eDATE_KIND.BACKUPRECORDER:
                    return readCacheFile(unitID + "_backuprecorderinfo.xml");
                default:
                    return new ResultDat() { ErrorCode = -1 };
            }
        }

        /// <summary>
        /// HlsStatus of a camera; 0 (online) where the file or the camera is missing.
        /// </summary>
        public void getHlsStsCamFromXML(short unitID, int logicalID, out int status)
        {
            status = getHlsStatus(unitID, "Camera", logicalID);
        }

        /// <summary>
        /// HlsStatus of a recorder; 0 (online) where the file or the recorder is missing.
        /// </summary>
        public void getHlsStsRecFromXML(short unitID, int logicalID, out int status)
        {
            status = getHlsStatus(unitID, "Recorder", logicalID);
        }

        private int getHlsStatus(short unitID, string elementName, int logicalID)
        {
            ResultDat rd = readCacheFile(unitID + HLS_STATUS_FILE);
            if (rd.ErrorCode == -1)
            {
                return 0;
            }
            try
            {
                XElement element = XElement.Parse(rd.XmlData).Descendants(elementName)
                    .FirstOrDefault(n => (int?)n.Attribute("LogicalID") == logicalID);
                return element == null ? 0 : ((int?)element.Attribute("HlsStatus") ?? 0);
            }
            catch
            {
                return 0;
            }
        }

        private string getRootAttribute(string name)
        {
            ResultDat rd = getServerInfomation;
            if (rd.ErrorCode == -1)
            {
                return null;
            }
            try
            {
                return (string)XElement.Parse(rd.XmlData).Attribute(name);
            }
            catch
            {
                return null;
            }
        }

        private ResultDat readCacheFile(string fileName)
        {
            ResultDat rd = new ResultDat();
            try
            {
                rd.XmlData = File.ReadAllText(Path.Combine(CacheFilePath, "cache", fileName));
                rd.ErrorCode = 0;
            }
            catch
            {
                rd.ErrorCode = -1;
            }
            return rd;
        }
    }
}
