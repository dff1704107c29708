/*
 * Builds the area list of one unit from that unit's area XML, read through XMLServerInfo, and
 * tracks which area is framed as selected. setXML or AreaReBuildItem must run first. They clear
 * and refill ItemList, and focusSet, releaseNotSelectedItem and selectAreaItem then act only on
 * the items now in it. Clicks from each AreaItem are forwarded through onClickArea. Log lines and
 * parse errors go to the host through events instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ASM970.Lib.Common;
using ASM970.Lib.WriteLog;
using ASM970.Lib.XML;

namespace ASM970.control.GUI.LPanel
{
    /// <summary>
    /// エリア一覧を表示するパネル
    /// </summary>
    public partial class AreaPanel : UserControl
    {
        #region イベント
        /// <summary>
        /// エリアのクリック (sender: AreaItem)
        /// </summary>
        public event RoutedEventHandler onClickArea;

        /// <summary>
        /// エリア一覧の再構築 (message: unit ID)
        /// </summary>
        public event EventHandler<RecvArg> AreaMapChange;

        public event EventHandler<XmlAnalyzeArgs> onXmlAnalzeException;
        public event EventHandler<RecvArg> onNotifyLogMessage;
        #endregion

        public AreaPanel()
        {
            InitializeComponent();
        }

        #region プロパティ
        /// <summary>
        /// サーバー情報
        /// </summary>
        public XMLServerInfo XML_INFO { get; set; }

        /// <summary>
        /// Kept so that items created later by setXML get the same enabled state as items that
        /// already exist.
        /// </summary>
        private string _AreaChangeRight;

        /// <summary>
        /// エリア変更ボタン有効設定: "1" enables the area buttons, any other value disables them.
        /// </summary>
        public string AreaChangeRight
        {
            get { return _AreaChangeRight; }
            set
            {
                _AreaChangeRight = value;
                // Only updates the items already listed; setXML applies the stored value to new
                // items.
                foreach (AreaItem item in ItemList.Children)
                {
                    item.btnTitlePanel.IsEnabled = "1".Equals(value);
                }
            }
        }
        #endregion

        /// <summary>
        /// ホームユニットのエリア一覧を表示する
        /// </summary>
        public long setXML()
        {
            // XML_INFO.UnitID is 0 when ctrlinfo.xml can't be read, so the list is then read from
            // 0_areainfo.xml.
            return setXML(XML_INFO.UnitID);
        }

        /// <summary>
        /// エリアアイテム再構築: lists the unit's areas, then tells the host to redraw its map.
        /// </summary>
        public void AreaReBuildItem(int unitID)
        {
            setXML(unitID);
            // Raised whatever setXML returned, so the host redraws its map even when the area list
            // could not be read.
            if (AreaMapChange != null)
            {
                AreaMapChange(this, new RecvArg(unitID.ToString(), LogLevel.DEBUG));
            }
        }

        /// <summary>
        /// One AreaItem per Area element, in ascending AreaID. 0, or -1 when the list can't be read.
        /// </summary>
        private long setXML(int unitID)
        {
            if (onNotifyLogMessage != null)
            {
                onNotifyLogMessage(this, new RecvArg("[CALL][AreaPanel] setXML", LogLevel.DEBUG1));
            }
            // Cleared before reading, so on failure the list stays empty instead of showing the
            // previous unit's areas.
            ItemList.Children.Clear();

            ResultDat rd = XML_INFO.getStructureList((int)eDATE_KIND.AREA, 0, unitID);
            XElement xelm = null;
            try
            {
                // A missing file (ErrorCode -1) and malformed XML both leave xelm null, and both
                // end in the -1 return below.
                if (rd.ErrorCode != -1)
                {
                    xelm = XElement.Parse(rd.XmlData);
                }
            }
            catch
            {
            }
            if (xelm == null)
            {
                if (onNotifyLogMessage != null)
                {
                    onNotifyLogMessage(this, new RecvArg("[ERROR][AreaPanel] The error occurred by acquiring the XML data.", LogLevel.ERROR));
                }
                return -1L;
            }

            List<AreaItem> items = new List<AreaItem>();
            // Descendants matches Area elements at any depth, not only direct children of the
            // root.
            foreach (XElement xge_n in xelm.Descendants("Area"))
            {
                try
                {
                    AreaItem item = new AreaItem();
                    // The int conversion throws when AreaID is missing or not numeric. The catch
                    // below then skips just that element and keeps the others.
                    item.AreaID = (short)(int)xge_n.Attribute("AreaID");
                    // A missing Title gives null, which leaves the title text empty.
                    item.AreaTitle = (string)xge_n.Attribute("Title");
                    item.btnTitlePanel.IsEnabled = "1".Equals(AreaChangeRight);
                    item.onItemClicked += new RoutedEventHandler(item_onItemClicked);
                    items.Add(item);
                }
                catch
                {
                    if (onXmlAnalzeException != null)
                    {
                        string errorMsg = "[ERROR][AreaPanel] XML Parse Error occurred in the middle of the analysis processing.";
                        // Sent with a null sender, unlike the other events of this panel.
                        onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
                    }
                }
            }
            // OrderBy is stable. AreaIDs read as 3, 1, 2 are shown as 1, 2, 3, and items with the
            // same AreaID keep their document order.
            foreach (AreaItem item in items.OrderBy(n => n.AreaID))
            {
                ItemList.Children.Add(item);
            }
            return 0;
        }

        private void item_onItemClicked(object sender, RoutedEventArgs e)
        {
            if (onClickArea != null)
            {
                onClickArea(sender, e);
            }
        }

        /// <summary>
        /// フォーカスを設定する: shows the item's frame when selectButton is not 0, else hides it.
        /// </summary>
        public void focusSet(object sender, int selectButton)
        {
            AreaItem item = sender as AreaItem;
            if (item != null)
            {
                // Hidden rather than Collapsed, so the frame keeps its layout space and rows don't
                // shift when selection changes.
                item.FrameBorder.Visibility = (selectButton != 0) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public void focusSet(short AreaId, int selectButton)
        {
            // If no item has the ID, findItem gives null, the as-cast in the other overload yields
            // null, and nothing changes.
            focusSet(findItem(AreaId), selectButton);
        }

        /// <summary>
        /// 選択されていないアイテムを解除する
        /// </summary>
        public void releaseNotSelectedItem(object sender)
        {
            // With a null sender every item differs, so all frames are hidden.
            foreach (AreaItem item in ItemList.Children)
            {
                if (item != sender)
                {
                    item.FrameBorder.Visibility = Visibility.Hidden;
                }
            }
        }

        public void releaseNotSelectedItem(short AreaId)
        {
            // An AreaId that isn't listed passes null, which clears every frame.
            releaseNotSelectedItem(findItem(AreaId));
        }

        /// <summary>
        /// Frames the area and releases the others. 0, or -1 when no item has that AreaID.
        /// </summary>
        public long selectAreaItem(long AreaID)
        {
            // The short AreaID is compared as a long. With duplicate IDs only the first item in
            // display order is framed.
            AreaItem item = findItem(AreaID);
            if (item == null)
            {
                return -1;
            }
            focusSet(item, 1);
            releaseNotSelectedItem(item);
            return 0;
        }

        /// <summary>
        /// Linear scan in display order that returns the first match, or null when there is none.
        /// </summary>
        private AreaItem findItem(long AreaID)
        {
            foreach (AreaItem item in ItemList.Children)
            {
                if (item.AreaID == AreaID)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
