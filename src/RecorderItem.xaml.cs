/*
 * Shows one recorder as a clickable entry and opens its web page from a menu item. SetupItem
 * copies the connection data of a DataRow into public fields, builds the displayed name, picks a
 * device icon from the model-to-path table and colours the name by HLS status. The menu handler
 * reads a cached per-unit XML file that can redirect to a backup address, resolves a host name and
 * starts a browser process. A title click is re-raised as onItemClicked with this item as sender.
 */
#region

using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using ASM970.Lib.ResolveHost;
using ASM970.Lib.XML;

#endregion


namespace ASM970.control.GUI.LPanel
{
    public partial class RecorderItem
    {
        /// <summary>
        /// Timeout value passed to ResolveHostName on each menu click.
        /// </summary>
        private const int TIMER_RESOLVEHOST_VAL = 5000;
        /// <summary>
        /// 選択時に送出するデリゲートイベント
        /// </summary>
        public event RoutedEventHandler onItemClicked;
        
        /// <summary>
        /// Title is set only when the row's title is non-empty; otherwise it keeps its earlier
        /// value, which is null on a new item.
        /// </summary>
        public String Title;
        public String Model;
        public String IPA;
        public int Port;
        public String Username, Password;
        public Int32 SWType;
       
        private String _iPROSetup;

        ASM970.Lib.ResolveHost.ClsResolveHostName libResolveHost = new ClsResolveHostName(); 

        public RecorderItem()
        {
            InitializeComponent();
        }
        
        public string RecName
        {
            get { return RecorderName.Text; }
            set { RecorderName.Text = value; }
        }
        public Int16 UnitID { get; set; }
        public Int32 DvrID { get; set; }
        /// <summary>
        /// The control is enabled only when the value is "0" and Model is not the one excluded
        /// model string; null, empty or any other value disables it. Because the setter reads
        /// Model, SetupItem assigns Model first.
        /// </summary>
        public String iPROSetup
        {
            get { return _iPROSetup; }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    opeWindow.IsEnabled = false;
                }
                else
                {
                    if (value.Equals("0"))
                    {
                        if (Model!=null && Model.Equals("WV-ASR500"))
                        {
                            opeWindow.IsEnabled = false;
                        }
                        else
                        {
                            opeWindow.IsEnabled = true;
                        }
                    }
                    else
                    {
                        opeWindow.IsEnabled = false;
                    }
                }
                _iPROSetup = value;
            }
        }
        private void btnTitlePanel_Click(object sender, RoutedEventArgs e)
        {
            if (onItemClicked != null)
            {
                onItemClicked(this, e);
            }
        }
        
        /// <summary>
        /// Starts from the item's own IPA and Port, replaces them with the cached latest address
        /// when the cache file names one, resolves a host name and opens the URL. Any exception
        /// ends the handler silently, without opening anything.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            XMLServerInfo _xmlserver = null;
            try
            {
                _xmlserver = new XMLServerInfo();

                // Reads the file "<UnitID>_latestrecorder.xml" in the cache folder; for unit 3
                // that is "3_latestrecorder.xml".
                var xmlcontent = readLatestRecorderFile(_xmlserver.CacheFilePath + "cache\\", UnitID + "_latestrecorder.xml");

                String LatestIPA = IPA;
                String LatestPort = Port.ToString();

                if (!string.IsNullOrEmpty(xmlcontent))
                {
                    checkLatestRecorderIPA(xmlcontent, ref LatestIPA, ref LatestPort);
                }

                String hostname = "";
                // If resolution fails, the address string itself is used as the host.
                if (libResolveHost != null && !libResolveHost.ResolveHostName(LatestIPA, TIMER_RESOLVEHOST_VAL, ref hostname))
                {
                    hostname = LatestIPA;
                }
                if (!Model.Contains("RT4"))
                {
                    if (!String.IsNullOrEmpty(hostname))
                    {
                        Process.Start("iexplore.exe", QuoteArgument("http://" + hostname + ":" + LatestPort));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(hostname))
                    {
                        Process.Start("iexplore.exe", QuoteArgument("http://" + hostname));
                    }
                }
                _xmlserver = null;
            }
            catch
            {
                _xmlserver = null;
                return;
            }
        }

        /// <summary>
        /// Removes embedded quotes, then wraps the URL in quotes so that it reaches the process as
        /// one argument; for example, a"b becomes "ab".
        /// </summary>
        private static String QuoteArgument(String url)
        {
            return "\"" + url.Replace("\"", "") + "\"";
        }

        /// <summary>
        /// Status 0 shows the name in white and any other value shows it in orange; the brush is
        /// assigned only when it differs, and any exception is swallowed.
        /// </summary>
        public void UpdateDispHlsStatus(int iHlsSts)
        {
            try
            {
                // オンライン
                if (iHlsSts == 0)
                {
                    if (RecorderName.Foreground != Brushes.White)
                    {
                        RecorderName.Foreground = Brushes.White;
                    }
                }
                // HLSリダンダント/タイムアウト
                else
                {
                    if (RecorderName.Foreground != Brushes.Orange)
                    {
                        RecorderName.Foreground = Brushes.Orange;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Casts the row columns to exact types (Int16 UnitID; Int32 LogicalID, Port and SWType),
        /// so a column of another type throws InvalidCastException.
        /// </summary>
        public void SetupItem(DataRow dtrow, int tType, string strIPROSetup, Hashtable hs_dvrImgPath)
        {
            Int16 id = (Int16)dtrow["UnitID"];
            Int32 lid = (Int32)dtrow["LogicalID"];
            String modelName = dtrow["Model"].ToString();

            UnitID = id;
            DvrID = lid;

            // Title parts that are empty are left out. Example: unit 2, unit name "North", logical
            // 7 and title "Rec" give "2_North_7_Rec"; with no unit name they give "2_7_Rec".
            if (tType == (int)RecTitleType.UnitLogical)
            {
                var rec_title = dtrow["Title"].ToString().Trim();
                var unit_name= dtrow["UnitName"].ToString().Trim();
                //UnitID_STITCH名_LogicalID_録画装置名
                if (!String.IsNullOrEmpty(rec_title))
                {
                    this.Title = rec_title;
                    if (!String.IsNullOrEmpty(unit_name))
                    {
                        RecName = id.ToString() + "_" + unit_name + "_" + lid.ToString() + "_" + rec_title;
                    }
                    else
                    {
                        RecName = id.ToString() + "_" + lid.ToString() + "_" + rec_title;
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(unit_name))
                    {
                        RecName = id.ToString() + "_" + unit_name + "_" + lid.ToString();
                    }
                    else
                    {
                        RecName = id.ToString() + "_" + lid.ToString();
                    }
                }
            }
            else
            {
                // Example: logical 7 with title "Rec" gives "7_Rec", and with an empty title just
                // "7".
                var rec_title = dtrow["Title"].ToString().Trim();
                //LogicalID_録画装置名
                if (!String.IsNullOrEmpty(rec_title))
                {
                    RecName = lid.ToString() + "_" + rec_title;
                    Title = rec_title;
                }
                else
                {
                    RecName = lid.ToString();
                }
            }

            Model = dtrow["Model"].ToString();
            IPA = dtrow["IPA"].ToString();
            Port = (Int32)dtrow["Port"];
            
            Username = dtrow["Username"].ToString();
            Password = dtrow["Password"].ToString();

            SWType = (Int32)dtrow["SWType"];
            // This must follow the Model assignment, because the setter checks Model.
            iPROSetup = strIPROSetup;

            // The first key contained in the model name sets and shows the icon; if no key
            // matches, imgarea is left as the markup sets it.
            foreach (var modelKey in hs_dvrImgPath.Keys)
            {
                if (modelName.Contains(modelKey as string))
                {
                    var img_path = hs_dvrImgPath[modelKey] as string;
                    this.BeginInit();
                    imgarea.Source = new BitmapImage(new Uri(img_path, UriKind.RelativeOrAbsolute));
                    this.EndInit();

                    imgarea.Visibility = Visibility.Visible;
                    break;
                }
            }

            // HlsStatus is parsed from its string form, so a non-numeric value throws
            // FormatException.
            UpdateDispHlsStatus(int.Parse(dtrow["HlsStatus"].ToString()));
        }


        /// <summary>
        /// Returns the whole file as UTF-8 text, or null when the file is missing or cannot be
        /// read.
        /// </summary>
        private string readLatestRecorderFile(String path, String fname)
        {
            string fContent = null;
            try
            {
                if (File.Exists(path + fname))
                {
                    using (StreamReader sQuery = new StreamReader(path + fname, System.Text.Encoding.GetEncoding("utf-8")))
                    {
                        fContent = sQuery.ReadToEnd();
                        sQuery.Close();
                    }
                }
                else
                {
                    fContent = null;
                }
            }
            catch (Exception)
            {
                fContent = null;
            }
            return fContent;
        }

        /// <summary>
        /// Results come back through the ref arguments; the return value is always "". The method
        /// scans MainRecorder elements for one whose MainIPA equals this item's IPA and stops at
        /// the first match. Status 0 selects the main address; any other value selects the backup
        /// address.
        /// </summary>
        private String checkLatestRecorderIPA(String argXmlString, ref String argLatestIPA, ref String argLatestPort)
        {
            try
            {
                var xmlfile = XElement.Parse(argXmlString);

                var nodemain = from node in xmlfile.Descendants("MainRecorder")
                               select node;
                foreach (XElement node in nodemain)
                {
                    try
                    {
                        // A node with a missing or non-integer RedundantStatus throws here and is
                        // skipped by the inner catch.
                        var red_st = (int)node.Attribute("RedundantStatus");

                        var mainIPA = (String)node.Attribute("MainIPA");
                        var mainPort = (String)node.Attribute("MainPort");

                        var backupIPA = (String)node.Attribute("BackupIPA");
                        if (String.IsNullOrEmpty(backupIPA))
                        {
                            backupIPA = "0.0.0.0";
                        }
                        var backupPort = (String)node.Attribute("BackupPort");
                        if (String.IsNullOrEmpty(backupPort))
                        {
                            backupPort = "80";
                        }

                        if (!String.IsNullOrEmpty(IPA) && IPA.CompareTo(mainIPA) == 0)
                        {
                            if(red_st==0)
                            {
                                argLatestIPA = mainIPA;
                                argLatestPort = mainPort;
                            }
                            else
                            {
                                argLatestIPA = backupIPA;
                                argLatestPort = backupPort;
                            }
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
                xmlfile = null;
                nodemain = null;
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
