/*
 * Builds the left-hand list of units, cameras and recorders from XML that XML_INFO returns,
 * parsing it into the camera, recorder and backup recorder DataTables and creating controls in
 * ItemList. setXML makes one CameraUnitGroup header per unit, home unit first, and fills only the
 * selected unit; clicking another header's title empties the open unit and loads the clicked one.
 * setXMLGlobal instead lists every unit's cameras and recorders directly in ItemList, and Rebulid
 * or RebulidGlobal redraw from the loaded tables in another tree type. setCamItemVisibility keeps
 * one item framed through Now_Select_Type, Now_Sel_LogicID and Now_Sel_UnitID. XML_INFO must be
 * set before any load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Collections;
using ASM970.Lib.Common;
using ASM970.Lib.WriteLog;
using ASM970.Lib.XML;
using System.Windows.Media.Imaging;

namespace ASM970.control.GUI.LPanel
{
    /// <summary>
    /// CameraPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class CameraPanel : UserControl, IDisposable
    {
        #region 定数

        /// <summary>
        /// Header image for the home unit's CameraUnitGroup; getUnitData loads it as a relative
        /// Uri.
        /// </summary>
        private const string img_path_h = "..\\Resources\\screen\\asm970_localunit.png";
        /// <summary>
        /// Header image for every other unit's CameraUnitGroup, added by getUnitData after the home
        /// header.
        /// </summary>
        private const string img_path_s = "..\\Resources\\screen\\asm970_satelliteunit.png";

        //2012 Target MAX 対応
        private const int MAX_CAM_NUM = 2048;
        /// <summary>
        /// Caps the distinct camera group IDs collected in setCamGroupHome, unit_onTitleClicked and
        /// Rebulid: once 1024 IDs are listed the scan stops, so groups first seen later get no
        /// CameraGroup. setXMLGlobal and RebulidGlobal collect without this cap.
        /// </summary>
        private const int MAX_CAM_GROUP_NUM = 1024;
        private const int MAX_CAM_RECORDER_NUM = 64;

        /// <summary>
        /// Title that AddCameraGroup gives to the group of cameras whose CamGroupID is -1, the
        /// value setCameraDataTable stores when the attribute is missing or empty.
        /// </summary>
        private const string STR_NO_GROUP_NAME = "---------";
        #endregion

        #region イベント

        /// <summary>
        /// Cameraタブのイベント発生
        /// </summary>
        public event RoutedEventHandler onClickCameraButton;

        /// <summary>
        /// Recorderタイトルのイベント発生
        /// </summary>
        public event RoutedEventHandler onClickRecTitleButton;

        /// <summary>
        ///他ユニットのタイトルをクリックしたイベントの発生
        /// </summary>
        public event RoutedEventHandler onUnitTitleClicked;

        /// <summary>
        /// ログメッセージ通知イベント
        /// </summary>
        public event EventHandler<RecvArg> onNotifyLogMessage;

        /// <summary>
        /// WebURL通知イベント
        /// </summary>
        public event EventHandler<RecvArg> onNotifyWebURL;

        #endregion

        #region プロパティ

        /// <summary>
        /// 全ユニットのカメラ情報
        /// </summary>
        public DataTable GlobalCamTable
        {
            // Returns the field itself, so a caller holding it sees the rows cleared and refilled
            // by each later setXML, setXMLGlobal or unit title click.
            get { return cameraDataTable; }
        }

        /// <summary>
        /// 全ユニットのレコーダ情報
        /// </summary>
        public DataTable RecTable
        {
            // In the unit tree this holds only the open unit's recorders; after setXMLGlobal it
            // holds the recorders of every unit.
            get { return RecorderDataTable; }
        }

        /// <summary>
        /// 全ユニットのバックアップレコーダ情報
        /// </summary>
        public DataTable BackupRecTable
        {
            // Rows are loaded alongside the recorders, but no control is built from them in this
            // class; this property is where they are read.
            get { return BackupRecorderDataTable; }
        }

        /// <summary>
        /// 選択中のユニットID
        /// </summary>
        public short NowSelUnitID
        {
            // The unit whose contents are shown in the unit tree; it starts as the home unit in
            // setXML and changes in unit_onTitleClicked only after the new unit is drawn.
            get { return Now_Select_UnitID; }
        }

        /// <summary>CameraAct　XML情報</summary>
        public XMLServerInfo XML_INFO { get; set; }

        /// <summary>
        /// eDRAWTYPE value of the current layout: TYPE_0 groups cameras sorted by logical ID,
        /// TYPE_2 groups them sorted by title, TYPE_1 lists them by logical ID without groups.
        /// unit_onTitleClicked reads it to draw a newly opened unit the same way.
        /// </summary>
        private int _iCameraTreeType;
        #endregion

        #region メンバ変数
        /// <summary>
        /// Characters 2 to 6 of the last clicked camera's ItemLeft; set by setClickedCamItem and
        /// cleared by clearCamItemVisibility.
        /// </summary>
        private string c_LeftItem;
        /// <summary>
        /// Unit of the last clicked camera, kept as text because CameraItem.UnitID is a string.
        /// </summary>
        private string c_UnitID;
        /// <summary>
        /// Home unit as text, used as the prefix of the home header's GroupName.
        /// </summary>
        private string HomeUnitID;
        /// <summary>
        /// Home unit from XML_INFO.UnitID; getUnitData builds no header when this ID is absent from
        /// the unit list.
        /// </summary>
        private short sHomeUnitID;
        /// <summary>
        /// Name of the home unit as found in the unit list; it is written into the home unit's
        /// camera and recorder rows.
        /// </summary>
        private string strHomeUnitName;

        /// <summary>
        /// Kind of item currently framed: -1 for none, the TYPE_0 value for a camera, the TYPE_1
        /// value for a recorder. Here the eDRAWTYPE values serve only as markers, apart from their
        /// use as layout types.
        /// </summary>
        private int Now_Select_Type = -1;
        /// <summary>
        /// 選択下カメラ/レコーダ情報
        /// </summary>
        private short Now_Select_UnitID;

        /// <summary>
        /// カメラ情報
        /// </summary>
        private DataTable cameraDataTable = new DataTable();

        /// <summary>
        /// レコーダ情報
        /// </summary>
        private DataTable RecorderDataTable = new DataTable();

        /// <summary>
        /// バックアップレコーダ情報
        /// </summary>
        private DataTable BackupRecorderDataTable = new DataTable();

        /// <summary>
        /// Maps the keys below to device images; AddRecorderItem hands the whole map to each
        /// RecorderItem. Two keys share HD716.png and two share NV200.png.
        /// </summary>
        private Hashtable hs_dvrImgPath = new Hashtable()
        {
            {"HD3","..\\Resources\\device\\HD300.png"},
            {"HD6","..\\Resources\\device\\HD716.png"},
            {"ND2","..\\Resources\\device\\ND200.png"},
            {"ND3","..\\Resources\\device\\ND300.png"},
            {"ND4","..\\Resources\\device\\ND400.png"},
            {"RT4","..\\Resources\\device\\RT416.png"},
            {"HD7","..\\Resources\\device\\HD716.png"},
            {"NV2","..\\Resources\\device\\NV200.png"},
            {"ASR5","..\\Resources\\device\\ASR500.png"},
            {"NV3","..\\Resources\\device\\NV200.png"}
        };
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CameraPanel()
        {
            // Must run first: it creates ItemList and the other XAML parts that every later method
            // touches.
            InitializeComponent();
            #region CAMERA TABLE
            // The locale decides how string columns compare in DefaultView sorts, such as the
            // Title sort of TYPE_2, and in Select filters, so ordering does not change with the
            // user's culture.
            cameraDataTable.Locale = CultureInfo.InvariantCulture;

            // These names must match the ones setCameraDataTable writes and the UnitID and
            // LogicalID filter in GetHlsStsbyCamLID; writing a name that is not a column throws,
            // and that loop's catch then drops the row.
            cameraDataTable.Columns.Add("UnitID", typeof(short));
            cameraDataTable.Columns.Add("UnitName", typeof(string));
            cameraDataTable.Columns.Add("LogicalID", typeof(int));
            cameraDataTable.Columns.Add("Model", typeof(string));
            cameraDataTable.Columns.Add("Title", typeof(string));
            // CamGroupID is -1 for cameras with no group; every group list builder in this class
            // moves -1 to the end.
            cameraDataTable.Columns.Add("CamGroupID", typeof(int));
            cameraDataTable.Columns.Add("CamGroupName", typeof(string));
            cameraDataTable.Columns.Add("IPA", typeof(string));
            cameraDataTable.Columns.Add("Port", typeof(int));
            cameraDataTable.Columns.Add("Username", typeof(string));
            cameraDataTable.Columns.Add("Password", typeof(string));
            cameraDataTable.Columns.Add("EncModel", typeof(string));
            // HlsStatus is filled once per load from XML_INFO and read back by GetHlsStsbyCamLID
            // when UpdateHlsStatus refreshes the items.
            cameraDataTable.Columns.Add("HlsStatus", typeof(int));

            RecorderDataTable.Locale = CultureInfo.InvariantCulture;

            // Recorder columns; for recorders SWType comes from the XML attribute of that name,
            // while backup recorders get a fixed value.
            RecorderDataTable.Columns.Add("UnitID", typeof(System.Int16));
            RecorderDataTable.Columns.Add("UnitName", typeof(System.String));
            RecorderDataTable.Columns.Add("LogicalID", typeof(System.Int32));
            RecorderDataTable.Columns.Add("Model", typeof(System.String));
            RecorderDataTable.Columns.Add("Title", typeof(System.String));
            RecorderDataTable.Columns.Add("IPA", typeof(System.String));
            RecorderDataTable.Columns.Add("Port", typeof(System.Int32));
            RecorderDataTable.Columns.Add("Username", typeof(System.String));
            RecorderDataTable.Columns.Add("Password", typeof(System.String));
            RecorderDataTable.Columns.Add("SWType", typeof(System.Int32));
            RecorderDataTable.Columns.Add("HlsStatus", typeof(int));

            // Backup recorder rows use the recorder layout; LogicalID holds each entry's BackupID
            // attribute, and HlsStatus is never filled, so it stays DBNull.
            BackupRecorderDataTable.Columns.Add("UnitID", typeof(System.Int16));
            BackupRecorderDataTable.Columns.Add("UnitName", typeof(System.String));
            BackupRecorderDataTable.Columns.Add("LogicalID", typeof(System.Int32));
            BackupRecorderDataTable.Columns.Add("Model", typeof(System.String));
            BackupRecorderDataTable.Columns.Add("Title", typeof(System.String));
            BackupRecorderDataTable.Columns.Add("IPA", typeof(System.String));
            BackupRecorderDataTable.Columns.Add("Port", typeof(System.Int32));
            BackupRecorderDataTable.Columns.Add("Username", typeof(System.String));
            BackupRecorderDataTable.Columns.Add("Password", typeof(System.String));
            BackupRecorderDataTable.Columns.Add("SWType", typeof(System.Int32));
            BackupRecorderDataTable.Columns.Add("HlsStatus", typeof(int));
            #endregion
        }

        /// <summary>
        /// 起動時のXML取得
        /// </summary>
        /// <param name="iCameraTreeType">CameraPanelの表示タイプ</param>
        /// <returns></returns>
        public long setXML(int iCameraTreeType)
        {
            // Like the other entry points, the call is reported at Verbose level, and only when a
            // listener is attached.
            if (onNotifyLogMessage != null)
                onNotifyLogMessage.Invoke(null, new RecvArg("[CALL][CameraPanel] setXML", LogLevel.Verbose));
            // Resets the selection before AllItemRemove drops the controls it refers to, so the
            // next setCamItemVisibility starts from nothing framed.
            _iCameraTreeType = iCameraTreeType;
            Now_Sel_LogicID = -1;
            Now_Select_Type = -1;
            AllItemRemove();

            // The fill methods only append rows, so the tables are emptied first; otherwise a
            // second load would duplicate every camera and recorder.
            if (cameraDataTable.Rows.Count > 0)
                cameraDataTable.Clear();
            if (RecorderDataTable.Rows.Count > 0)
                RecorderDataTable.Clear();
            if (BackupRecorderDataTable.Rows.Count > 0)
                BackupRecorderDataTable.Clear();

            // XML_INFO must be assigned before this call; its UnitID becomes the home unit and the
            // first selected unit.
            sHomeUnitID = XML_INFO.UnitID;
            HomeUnitID = XML_INFO.UnitID.ToString();
            Now_Select_UnitID = sHomeUnitID;

            // getUnitData returns 0 or -1. On -1 no header was added, the panel stays empty and
            // the caller gets -1.
            if (getUnitData() != 0)
            {
                if (onNotifyLogMessage != null)
                {
                    onNotifyLogMessage.Invoke(null, new RecvArg("[ERROR][CameraPanel] The error occurs by [unitinfo.xml] data acquisition.", LogLevel.Error));
                }
                return -1;
            }

            // Only the home unit is filled now; other units load their contents when their titles
            // are clicked.
            setHomeUnitData();
            return 0;
        }

        /// <summary>
        /// ユニットのデータを取得
        /// </summary>
        /// <returns></returns>
        private long getUnitData()
        {
            if (onNotifyLogMessage != null)
                onNotifyLogMessage.Invoke(null, new RecvArg("[CALL][CameraPanel] getUnitData", LogLevel.Verbose));

            // Stays 0 unless the request fails; the failure branch copies ErrorCode, which is -1
            // there, so the method returns 0 or -1.
            long ret = 0;
            // Requests the unit list; ErrorCode -1 is the only failure value this class checks.
            ResultDat resXML = XML_INFO.getStructureList((int)eDATE_KIND.UNIT, 0, sHomeUnitID);

            if (resXML.ErrorCode != -1)
            {
                Dictionary<short, string> dict = new Dictionary<short, string>();
                // XElement.Parse throws on malformed XML; that exception is not caught here and
                // leaves setXML.
                XElement root = XElement.Parse(resXML.XmlData);
                IEnumerable<XElement> unitElements =
                    from el in root.Descendants("Unit")
                    select el; // element(ノード)の取得
                // Descendants finds Unit elements at any depth below the root, in document order.
                foreach (XElement unitElement in unitElements)
                {
                    try
                    {
                        // A missing or non-numeric UnitID throws and that unit is skipped. The
                        // short cast is unchecked, so 70000 becomes 4464. A repeated UnitID keeps
                        // the last name read.
                        dict[(short)(int)unitElement.Attribute("UnitID")] = (string)unitElement.Attribute("UnitName");
                    }
                    catch
                    {
                    }
                }

                // Orders units by ascending ID: IDs read as 5, 1, 2 come out as 1, 2, 5.
                SortedDictionary<short, string> sortedDict = new SortedDictionary<short, string>(dict);

                // Without the home unit in the list nothing is built and -1 is returned.
                if (sortedDict.ContainsKey(sHomeUnitID))
                {
                    // The home header is added first, so ItemList.Children[0] is the home unit;
                    // setCamGroupHome and setRecGroupHome rely on that index.
                    CameraUnitGroup unit_Cam = new CameraUnitGroup();
                    unit_Cam.onTitleClicked += new RoutedEventHandler(unit_onTitleClicked);
                    unit_Cam.onToggleClicked += new RoutedEventHandler(Unit_onToggleClicked);
                    unit_Cam.imgarea.BeginInit();
                    unit_Cam.imgarea.Source = new BitmapImage(new Uri(img_path_h, UriKind.RelativeOrAbsolute));
                    unit_Cam.imgarea.EndInit();
                    unit_Cam.imgarea.Visibility = Visibility.Visible;
                    // GroupName joins ID and name, so unit 2 named North gives 2_North.
                    unit_Cam.GroupName = HomeUnitID + "_" + sortedDict[sHomeUnitID];
                    strHomeUnitName = sortedDict[sHomeUnitID];

                    unit_Cam.UnitName = strHomeUnitName;
                    unit_Cam.UnitID = sHomeUnitID;
                    ItemList.Children.Add(unit_Cam);

                    // Other units follow in ascending ID order: with units 1, 2, 5 and home unit 2
                    // the headers read 2, 1, 5.
                    foreach (short key in sortedDict.Keys)
                    {
                        if (key != sHomeUnitID)
                        {
                            CameraUnitGroup unit = new CameraUnitGroup();
                            unit.onTitleClicked += new RoutedEventHandler(unit_onTitleClicked);
                            unit.onToggleClicked += new RoutedEventHandler(Unit_onToggleClicked);
                            unit.imgarea.BeginInit();
                            // Other units get the second image and stay empty until their title is
                            // clicked.
                            unit.imgarea.Source = new BitmapImage(new Uri(img_path_s, UriKind.RelativeOrAbsolute));
                            unit.imgarea.EndInit();
                            unit.imgarea.Visibility = Visibility.Visible;
                            unit.GroupName = key + "_" + sortedDict[key];
                            unit.UnitName = sortedDict[key];
                            unit.UnitID = key;
                            ItemList.Children.Add(unit);
                        }
                    }
                }
                else
                {
                    resXML = null;
                    return -1;
                }
            }
            else
            {
                ret = resXML.ErrorCode;
            }

            return ret;
        }

        /// <summary>
        /// 折りたたみのスイッチ
        /// </summary>
        /// <param name="sender">ユニットのオブジェクト</param>
        /// <param name="e">イベント</param>
        private void Unit_onToggleClicked(object sender, RoutedEventArgs e)
        {
            // Toggles the sender between collapsed and open; the sender may be a unit header or a
            // camera group.
            if (sender is CameraUnitGroup)
            {
                CameraUnitGroup unit = sender as CameraUnitGroup;
                if (unit.isOpened == true)
                {//Close
                    // 25 is the collapsed height used throughout this class, for unit headers and
                    // camera groups alike.
                    unit.Height = 25;
                    unit.isOpened = false;
                }
                else
                {//Open
                    // Opening adds the content height to the current height, e.g. 25 + 300 = 325,
                    // so the control is expected to be at its collapsed height when this runs.
                    unit.Height += unit.stkPanel.ActualHeight;
                    unit.isOpened = true;
                }
            }
            else if (sender is CameraGroup)
            {
                // A camera group changing height changes what its unit needs, so after the toggle
                // the open unit is found and resized.
                CameraGroup grp = sender as CameraGroup;
                if (grp.isOpened == true)
                {//Close
                    grp.Height = 25;
                    grp.isOpened = false;
                }
                else
                {//Open
                    grp.Height += grp.stkPanel.ActualHeight;
                    grp.isOpened = true;
                }
                CameraUnitGroup Unit_grp = null;
                // The foreach casts every ItemList child to CameraUnitGroup, which holds in the
                // unit tree that getUnitData builds.
                foreach (CameraUnitGroup item in ItemList.Children)
                {
                    if (item.UnitID == Now_Select_UnitID)
                    {
                        Unit_grp = item;
                        break;
                    }
                }
                if (Unit_grp != null)
                {
                    Unit_grp.Resize();
                }
            }
        }

        /// <summary>
        /// コントロールの作成
        /// </summary>
        private void setHomeUnitData()
        {
            // Cameras are loaded before recorders; both go into ItemList.Children[0], the home
            // header.
            setCamGroupHome();
            setRecGroupHome();
        }

        /// <summary>
        /// カメラコントロールの設定
        /// </summary>
        private void setCamGroupHome()
        {
            // setCameraDataTable returns the request's ErrorCode; only -1 is treated as failure
            // and logged.
            int result = setCameraDataTable(sHomeUnitID, strHomeUnitName);
            if (result != -1)
            {
                // With no camera rows nothing is added and the toggle button keeps its default
                // visibility.
                if (cameraDataTable.Rows.Count > 0)
                {
                    // TYPE_0 and TYPE_2 both group cameras and differ only in the sort inside each
                    // group.
                    if ((_iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                        || (_iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_2))
                    {
                        DataView dv = cameraDataTable.DefaultView;
                        // Sort applies to DefaultView only; Rows keep their XML order, which the
                        // group list below uses.
                        dv.Sort = "CamGroupID ASC,LogicalID ASC";
                        if (_iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_2)
                        {
                            dv.Sort = "CamGroupID ASC,Title ASC";
                        }

                        // Group IDs are listed in order of first appearance in Rows: rows with
                        // groups 3, -1, 1, 3 give 3, -1, 1.
                        List<int> lstCameraGroupID = new List<int>();
                        foreach (DataRow dr in cameraDataTable.Rows)
                        {
                            // Stops collecting once MAX_CAM_GROUP_NUM distinct IDs are listed.
                            if (lstCameraGroupID.Count >= MAX_CAM_GROUP_NUM)
                                break;

                            if (!lstCameraGroupID.Contains((int)dr["CamGroupID"]))
                            {
                                lstCameraGroupID.Add((int)dr["CamGroupID"]);
                            }
                        }
                        // -1 marks ungrouped cameras and is moved to the end, so 3, -1, 1 becomes
                        // 3, 1, -1.
                        if (lstCameraGroupID.Contains(-1))
                        {
                            lstCameraGroupID.Remove(-1);
                            lstCameraGroupID.Add(-1);
                        }
                        ((CameraUnitGroup)ItemList.Children[0]).onCamItemClicked += new RoutedEventHandler(CameraPanel_onItemClicked);

                        ((CameraUnitGroup)ItemList.Children[0]).addGroup(lstCameraGroupID, cameraDataTable, XML_INFO.iPROSetup);
                        ((CameraUnitGroup)ItemList.Children[0]).togBut.Visibility = Visibility.Visible;
                    }
                    else if (_iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)
                    {
                        // TYPE_1 lists cameras by logical ID with no groups. Any other tree type
                        // adds no cameras at all.
                        cameraDataTable.DefaultView.Sort = "LogicalID ASC";
                        ((CameraUnitGroup)ItemList.Children[0]).onCamItemClicked += new RoutedEventHandler(CameraPanel_onItemClicked);
                        ((CameraUnitGroup)ItemList.Children[0]).addItem(cameraDataTable, XML_INFO.iPROSetup);
                        ((CameraUnitGroup)ItemList.Children[0]).togBut.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                if (onNotifyLogMessage != null)
                    onNotifyLogMessage.Invoke(null, new RecvArg("[ERROR][CameraPanel] The error occurred by acquiring the XML data.", LogLevel.Error));
            }
        }

        /// <summary>
        /// 画面左側コンポーネントのクリックイベント
        /// </summary>
        /// <param name="sender">クリックされたコンポーネント</param>
        /// <param name="e">イベント</param>
        private void CameraPanel_onItemClicked(object sender, RoutedEventArgs e)
        {
            // sender as CameraItem gives null for any other sender, and setClickedCamItem then
            // keeps the previous keys; the event is forwarded either way.
            setClickedCamItem(sender as CameraItem);
            if (onClickCameraButton != null)
                onClickCameraButton(sender, e);
        }
        /// <summary>
        /// レコーダコンポーネントの作成
        /// </summary>
        private void setRecGroupHome()
        {
            // Recorder and backup recorder rows are both loaded, but only the recorder result
            // decides whether controls are built; backup rows get no control here.
            int result = setRecorderTable(sHomeUnitID,strHomeUnitName);
            setBackupRecorderTable(sHomeUnitID, strHomeUnitName);
            if (result != -1)
            {
                if (RecorderDataTable.Rows.Count > 0)
                {
                    // Recorders are shown by ascending logical ID.
                    RecorderDataTable.DefaultView.Sort = "LogicalID ASC";
                    ((CameraUnitGroup)ItemList.Children[0]).onRecItemClicked += new RoutedEventHandler(CameraPanel_onRecItemClicked);
                    ((CameraUnitGroup)ItemList.Children[0]).addRecorder(RecorderDataTable, XML_INFO.iPROSetup);
                }
            }
            else
            {
                if (onNotifyLogMessage != null)
                    onNotifyLogMessage.Invoke(null,new RecvArg("[ERROR][CameraPanel] The error occurred by acquiring the XML data.",LogLevel.Error));
            }
        }

        /// <summary>
        /// レコーダイベント登録
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント</param>
        private void CameraPanel_onRecItemClicked(object sender, RoutedEventArgs e)
        {
            // Forwards recorder clicks unchanged; unlike camera clicks, no keys are stored for
            // clearCamItemVisibility.
            if (onClickRecTitleButton != null)
                onClickRecTitleButton(sender, e);
        }

        /// <summary>
        /// カメラ情報を投入
        /// </summary>
        /// <param name="unitID">投入クライアント</param>
        /// <param name="unitName">投入クライアント名</param>
        /// <returns></returns>
        private int setCameraDataTable(short unitID, string unitName)
        {
            // Requests one unit's camera list and appends its rows; the table is not cleared here,
            // so callers clear it when they want a single unit.
            ResultDat resXML = XML_INFO.getStructureList((int)eDATE_KIND.CAMERA, 0, unitID);

            // On -1 no row is added and -1 is returned; any other ErrorCode is treated as success
            // and the data parsed.
            if (resXML.ErrorCode != -1)
            {
                XElement root = XElement.Parse(resXML.XmlData);
                IEnumerable<XElement> camElements =
                    from el in root.Descendants("Camera")
                    select el; // element(ノード)の取得
                // Each camera has its own try, so a bad entry is skipped and the rest still load.
                foreach (XElement camElement in camElements)
                {
                    try
                    {
                        System.Data.DataRow row = cameraDataTable.NewRow();
                        row["UnitID"] = unitID;
                        row["UnitName"] = unitName;
                        // A missing LogicalID makes the int conversion throw and the camera is
                        // skipped; missing string attributes read as null.
                        row["LogicalID"] = (int)camElement.Attribute("LogicalID");
                        row["Model"] = (string)camElement.Attribute("Model");
                        row["Title"] = (string)camElement.Attribute("Title");

                        // A missing or empty CamGroupID puts the camera in group -1 with no group
                        // name.
                        if(string.IsNullOrEmpty((string)camElement.Attribute("CamGroupID") ))
                        {
                            row["CamGroupID"] = -1;
                            row["CamGroupName"] = null;
                        }
                        else
                        {
                            // A non-numeric CamGroupID throws and skips the camera rather than
                            // falling back to -1.
                            row["CamGroupID"] = (int)camElement.Attribute("CamGroupID");
                            row["CamGroupName"] = (string)camElement.Attribute("CamGroupName");
                        }

                        row["IPA"] = (string)camElement.Attribute("IPA");

                        // A missing or empty Port defaults to 80; a non-numeric one skips the
                        // camera.
                        if(string.IsNullOrEmpty((string)camElement.Attribute("Port")))
                        {
                            row["Port"] = 80;
                        }
                        else
                        {
                            row["Port"] = (int)camElement.Attribute("Port");
                        }

                        row["Username"] = (string)camElement.Attribute("Username");
                        row["Password"] = (string)camElement.Attribute("Password");
                        row["EncModel"] = (string)camElement.Attribute("EncModel");

                        int hlsSts = 0;
                        // HLS status comes from XML_INFO by unit and logical ID; hlsSts starts at
                        // 0 and is set through the out argument.
                        XML_INFO.getHlsStsCamFromXML(unitID, (int)camElement.Attribute("LogicalID"), out hlsSts);
                        row["HlsStatus"] = hlsSts;

                        // The table has no primary key, so a repeated logical ID adds a second
                        // row.
                        cameraDataTable.Rows.Add(row);
                        row = null;
                    }
                    catch
                    {
                    }
                }
            }

            // Returns ErrorCode even on success, so callers test only for -1.
            return resXML.ErrorCode;
        }

        /// <summary>
        /// レコーダ情報の投入
        /// </summary>
        /// <param name="unitID">投入クライアント</param>
        /// <param name="unitName">投入クライアント名</param>
        /// <returns></returns>
        private int setRecorderTable(short unitID, string unitName)
        {
            // Follows the setCameraDataTable pattern for the Recorder elements of one unit,
            // appending to RecorderDataTable.
            ResultDat resXML = XML_INFO.getStructureList((int)eDATE_KIND.RECORDER, 0, unitID);

            if (resXML.ErrorCode != -1)
            {
                XElement root = XElement.Parse(resXML.XmlData);
                IEnumerable<XElement> recElements =
                    from el in root.Descendants("Recorder")
                    select el; // element(ノード)の取得
                foreach (XElement recElement in recElements)
                {
                    try
                    {
                        System.Data.DataRow row = RecorderDataTable.NewRow();
                        row["UnitID"] = unitID;
                        row["UnitName"] = unitName;
                        // A missing LogicalID or SWType skips the recorder, as does a non-numeric
                        // one.
                        row["LogicalID"] = (int)recElement.Attribute("LogicalID");
                        row["Model"] = (string)recElement.Attribute("Model");
                        row["Title"] = (string)recElement.Attribute("Title");
                        row["IPA"] = (string)recElement.Attribute("IPA");

                        // Port defaults to 80 when missing or empty.
                        if (string.IsNullOrEmpty((string)recElement.Attribute("Port")))
                        {
                            row["Port"] = 80;
                        }
                        else
                        {
                            row["Port"] = (int)recElement.Attribute("Port");
                        }

                        row["Username"] = (string)recElement.Attribute("Username");
                        row["Password"] = (string)recElement.Attribute("Password");
                        // The index SWtype reaches the SWType column because DataTable column
                        // lookup falls back to a case-insensitive match.
                        row["SWtype"] = (int)recElement.Attribute("SWType");
                        int hlsSts = 0;
                        // The recorder's HLS status is fetched through XML_INFO's recorder lookup,
                        // keyed like a camera's.
                        XML_INFO.getHlsStsRecFromXML(unitID, (int)recElement.Attribute("LogicalID"), out hlsSts);
                        row["HlsStatus"] = hlsSts;
                        RecorderDataTable.Rows.Add(row);
                        row = null;

                    }
                    catch
                    { }
                }
            }

            return resXML.ErrorCode;
        }

        /// <summary>
        /// バックアップレコーダ情報の投入
        /// </summary>
        /// <param name="unitID">投入クライアント</param>
        /// <param name="unitName">投入クライアント名</param>
        /// <returns></returns>
        private int setBackupRecorderTable(short unitID, string unitName)
        {
            // Loads one unit's BackupRecorder elements into BackupRecorderDataTable, appending,
            // with the same skip-on-error rule.
            ResultDat resXML = XML_INFO.getStructureList((int)eDATE_KIND.BACKUPRECORDER, 0, unitID);

            if (resXML.ErrorCode != -1)
            {
                XElement root = XElement.Parse(resXML.XmlData);
                IEnumerable<XElement> recElements =
                    from el in root.Descendants("BackupRecorder")
                    select el; // element(ノード)の取得
                foreach (XElement recElement in recElements)
                {
                    try
                    {
                        System.Data.DataRow row = BackupRecorderDataTable.NewRow();
                        row["UnitID"] = unitID;
                        row["UnitName"] = unitName;
                        // The BackupID attribute fills the LogicalID column, so sorts and filters
                        // on LogicalID act on backup IDs.
                        row["LogicalID"] = (int)recElement.Attribute("BackupID");
                        row["Model"] = (string)recElement.Attribute("Model");
                        row["Title"] = (string)recElement.Attribute("Title");
                        row["IPA"] = (string)recElement.Attribute("IPA");

                        if (string.IsNullOrEmpty((string)recElement.Attribute("Port")))
                        {
                            row["Port"] = 80;
                        }
                        else
                        {
                            row["Port"] = (int)recElement.Attribute("Port");
                        }

                        row["Username"] = (string)recElement.Attribute("Username");
                        row["Password"] = (string)recElement.Attribute("Password");
                        // SWType is fixed to TY_REC rather than read, and no HLS status is
                        // fetched.
                        row["SWtype"] = (int)eDVR_SW_TYPE.TY_REC;//Backupレコーダは不要;
                        BackupRecorderDataTable.Rows.Add(row);
                        row = null;

                    }
                    catch
                    { }
                }
            }

            return resXML.ErrorCode;
        }

        /// <summary>
        /// 全体レコーダ情報の投入
        /// </summary>
        /// <param name="unitID">投入クライアント</param>
        /// <param name="unitName">投入クライアント名</param>
        private void setRecorderGlobalTable(short unitID, string unitName)
        {
            // Appends one unit's recorders to RecorderDataTable without clearing it, so
            // setXMLGlobal can gather every unit. Rows are built in a schema-only Clone and then
            // copied in logical ID order with ImportRow, which needs the same columns. A failed
            // request adds nothing and is not reported.
            ResultDat resXML = XML_INFO.getStructureList((int)eDATE_KIND.RECORDER, 0, unitID);
            DataTable TempRecordertable = RecorderDataTable.Clone();//レコーダのテーブルの複製　行数0

            if (resXML.ErrorCode != -1)
            {
                XElement root = XElement.Parse(resXML.XmlData);
                IEnumerable<XElement> recElements =
                    from el in root.Descendants("Recorder")
                    select el; // element(ノード)の取得


                foreach (XElement recElement in recElements)
                {
                    try
                    {
                        System.Data.DataRow row = TempRecordertable.NewRow();
                        row["UnitID"] = unitID;
                        row["UnitName"] = unitName;
                        // A row whose attributes throw is dropped, as in setRecorderTable.
                        row["LogicalID"] = (int)recElement.Attribute("LogicalID");
                        row["Model"] = (string)recElement.Attribute("Model");
                        row["Title"] = (string)recElement.Attribute("Title");
                        row["IPA"] = (string)recElement.Attribute("IPA");

                        if (string.IsNullOrEmpty((string)recElement.Attribute("Port")))
                        {
                            row["Port"] = 80;
                        }
                        else
                        {
                            row["Port"] = (int)recElement.Attribute("Port");
                        }

                        row["Username"] = (string)recElement.Attribute("Username");
                        row["Password"] = (string)recElement.Attribute("Password");
                        row["SWtype"] = (int)recElement.Attribute("SWType");
                        int hlsSts = 0;
                        XML_INFO.getHlsStsRecFromXML(unitID, (int)recElement.Attribute("LogicalID"), out hlsSts);
                        row["HlsStatus"] = hlsSts;

                        TempRecordertable.Rows.Add(row);
                        row = null;

                    }
                    catch
                    {
                    }
                }

                // Sorting per unit gives ascending logical IDs inside each unit's block; the
                // blocks follow the order in which setXMLGlobal calls this method.
                TempRecordertable.DefaultView.Sort = "LogicalID ASC";

                foreach (DataRowView dr in TempRecordertable.DefaultView)
                {
                    // ImportRow copies the row's values into RecorderDataTable, so the temporary
                    // table can be dropped afterwards.
                    this.RecorderDataTable.ImportRow(dr.Row);//テーブルのデータをコピー
                }

            }//if Err

            TempRecordertable = null;
            resXML = null;
        }

        /// <summary>
        /// 全体バックアップレコーダ情報の投入
        /// </summary>
        /// <param name="unitID">投入クライアント</param>
        /// <param name="unitName">投入クライアント名</param>
        private void setBackupRecorderGlobalTable(short unitID, string unitName)
        {
            // Works like setRecorderGlobalTable for backup recorders: appends one unit's entries
            // in ascending BackupID order and reports nothing on failure.
            ResultDat resXML = XML_INFO.getStructureList((int)eDATE_KIND.BACKUPRECORDER, 0, unitID);
            DataTable TempRecordertable = BackupRecorderDataTable.Clone();

            if (resXML.ErrorCode != -1)
            {
                XElement root = XElement.Parse(resXML.XmlData);
                IEnumerable<XElement> recElements =
                    from el in root.Descendants("BackupRecorder")
                    select el; // element(ノード)の取得


                foreach (XElement recElement in recElements)
                {
                    try
                    {
                        System.Data.DataRow row = TempRecordertable.NewRow();
                        row["UnitID"] = unitID;
                        row["UnitName"] = unitName;
                        // BackupID fills LogicalID, as in setBackupRecorderTable.
                        row["LogicalID"] = (int)recElement.Attribute("BackupID");
                        row["Model"] = (string)recElement.Attribute("Model");
                        row["Title"] = (string)recElement.Attribute("Title");
                        row["IPA"] = (string)recElement.Attribute("IPA");

                        if (string.IsNullOrEmpty((string)recElement.Attribute("Port")))
                        {
                            row["Port"] = 80;
                        }
                        else
                        {
                            row["Port"] = (int)recElement.Attribute("Port");
                        }

                        row["Username"] = (string)recElement.Attribute("Username");
                        row["Password"] = (string)recElement.Attribute("Password");
                        // SWType is fixed, not read from the XML.
                        row["SWtype"] = (int)eDVR_SW_TYPE.TY_REC;//Backupレコーダは不要;
                        TempRecordertable.Rows.Add(row);
                        row = null;

                    }
                    catch
                    {
                    }
                }

                TempRecordertable.DefaultView.Sort = "LogicalID ASC";

                foreach (DataRowView dr in TempRecordertable.DefaultView)
                {
                    // Imported after the sort, so each unit's block is in BackupID order.
                    this.BackupRecorderDataTable.ImportRow(dr.Row);
                }

            }//if Err

            TempRecordertable = null;
            resXML = null;
        }

        /// <summary>
        /// 他ユニットのタイトルをクリックしたイベントの発生
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント</param>
        private void unit_onTitleClicked(object sender, RoutedEventArgs e)
        {
            // Opens the clicked unit in the unit tree: empties the unit shown so far, reloads the
            // tables with the clicked unit only and draws it in the current tree type.
            CameraUnitGroup unit = sender as CameraUnitGroup;

            if (unit != null)
            {
                // Clicking the title of the unit already open does nothing.
                if (Now_Select_UnitID != unit.UnitID)
                {
                    CameraUnitGroup Unit_grp = new CameraUnitGroup();
                    for (int i = 0; i < ItemList.Children.Count; i++)
                    {
                        // Finds the open header; the cast expects every child to be a
                        // CameraUnitGroup, as in the unit tree.
                        if (((CameraUnitGroup)ItemList.Children[i]).UnitID == Now_Select_UnitID)
                        {
                            Unit_grp = ItemList.Children[i] as CameraUnitGroup;
                            break;
                        }
                    }

                    if (Unit_grp != null)
                    {
                        // The old header is emptied, collapsed to 25 and detached; -= with a new
                        // delegate removes the earlier subscription because delegates compare by
                        // target and method.
                        Unit_grp.RemoveItem();
                        Unit_grp.Height = 25;
                        Unit_grp.onCamItemClicked -= new RoutedEventHandler(CameraPanel_onItemClicked);
                        Unit_grp.onRecItemClicked -= new RoutedEventHandler(CameraPanel_onRecItemClicked);
                        Unit_grp.togBut.Visibility = Visibility.Hidden;
                    }

                    // In this layout the tables hold one unit at a time, so they are emptied
                    // before the clicked unit is loaded.
                    if (cameraDataTable.Rows.Count > 0)
                        cameraDataTable.Clear();
                    if (RecorderDataTable.Rows.Count > 0)
                        RecorderDataTable.Clear();
                    if (BackupRecorderDataTable.Rows.Count > 0)
                        BackupRecorderDataTable.Clear();

                    // Loads and draws cameras as setCamGroupHome does, but on the clicked header.
                    int camResult = setCameraDataTable(unit.UnitID, unit.UnitName);
                    if (camResult != -1)
                    {
                        if (cameraDataTable.Rows.Count > 0)
                        {
                            if ((_iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                || (_iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_2))
                            {
                                DataView dv = cameraDataTable.DefaultView;
                                dv.Sort = "CamGroupID ASC,LogicalID ASC";
                                if (_iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_2)
                                {
                                    dv.Sort = "CamGroupID ASC,Title ASC";
                                }

                                // Same group list rules as setCamGroupHome: first appearance in
                                // Rows, capped at MAX_CAM_GROUP_NUM, -1 last.
                                List<int> lstCameraGroupID = new List<int>();
                                foreach (DataRow dr in cameraDataTable.Rows)
                                {
                                    if (lstCameraGroupID.Count >= MAX_CAM_GROUP_NUM)
                                        break;

                                    if (!lstCameraGroupID.Contains((int)dr["CamGroupID"]))
                                    {
                                        lstCameraGroupID.Add((int)dr["CamGroupID"]);
                                    }
                                }
                                if (lstCameraGroupID.Contains(-1))
                                {
                                    lstCameraGroupID.Remove(-1);
                                    lstCameraGroupID.Add(-1);
                                }

                                unit.onCamItemClicked += new RoutedEventHandler(CameraPanel_onItemClicked);
                                unit.addGroup(lstCameraGroupID, cameraDataTable, XML_INFO.iPROSetup);
                                unit.togBut.Visibility = Visibility.Visible;
                            }
                            else if (_iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)
                            {
                                cameraDataTable.DefaultView.Sort = "LogicalID ASC";
                                unit.onCamItemClicked += new RoutedEventHandler(CameraPanel_onItemClicked);
                                unit.addItem(cameraDataTable, XML_INFO.iPROSetup);
                                unit.togBut.Visibility = Visibility.Visible;
                            }
                        }
                    }
                    // Recorders and backup recorders of the clicked unit are loaded; only
                    // recorders become controls.
                    int recResult = setRecorderTable(unit.UnitID, unit.UnitName);
                    setBackupRecorderTable(unit.UnitID, unit.UnitName);
                    if (recResult != -1)
                    {
                        if (RecorderDataTable.Rows.Count > 0)
                        {
                            RecorderDataTable.DefaultView.Sort = "LogicalID ASC";
                            unit.onRecItemClicked += new RoutedEventHandler(CameraPanel_onRecItemClicked);
                            unit.addRecorder(RecorderDataTable, XML_INFO.iPROSetup);
                        }
                    }
                    // Resize runs after both cameras and recorders are added.
                    unit.Resize();

                    // Listeners run before Now_Select_UnitID changes, so NowSelUnitID still
                    // returns the previous unit during this event.
                    if (onUnitTitleClicked != null)
                        onUnitTitleClicked(sender, e);

                    // The framed item belonged to the removed contents, so the selection is
                    // cleared; then the clicked unit becomes the open one.
                    Now_Sel_LogicID = -1;
                    Now_Select_Type = -1;
                    Now_Select_UnitID = unit.UnitID;
                }
            }
        }

        /// <summary>
        /// Logical ID of the framed camera or recorder, -1 when nothing is framed.
        /// </summary>
        private int Now_Sel_LogicID = -1;

        /// <summary>
        /// Unit of the framed recorder; -1 while a camera or nothing is framed.
        /// </summary>
        private short Now_Sel_UnitID = -1;

        /// <summary>
        /// イベントで受け取ったITEMを色表示にする
        /// </summary>
        /// <param name="camera_id">カメラID</param>
        /// <param name="recorder_id">レコーダID</param>
        /// <param name="Rec_unit_id">指定ユニットアイディ</param>
        /// <param name="bSetupFlg">Setupからの切替ならtrue</param>
        public void setCamItemVisibility(int camera_id,int recorder_id,short Rec_unit_id,bool bSetupFlg)
        {
            // Counts frame changes. A switch needs two, showing the new frame and hiding the old,
            // so each search stops at 2; starting at 1 when nothing is framed lets a single change
            // end it.
            short call_cnt = 0 ;
            
            // From setup, the stored selection is forgotten without hiding any frame, so the next
            // item is framed as though none were.
            if (bSetupFlg == true)
            {
                Now_Sel_LogicID = -1;
                Now_Select_Type = -1;
                Now_Sel_UnitID = -1;
                
            }

            // A camera_id above -1 takes precedence over recorder_id; with both at -1 the current
            // frame is only cleared.
            if (camera_id > -1)//カメラ番号あり
            {
                // Nothing framed: selecting camera 5 shows its frame, call_cnt goes from 1 to 2
                // and the search ends.
                if(Now_Select_Type == -1)
                {
                    call_cnt++;
                }
                else if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)//カメラ選択中
                {
                    // Selecting the camera already framed changes nothing.
                    if (Now_Sel_LogicID == camera_id)
                    {
                        return;
                    }
                }

                // Walks both layouts: headers whose stkPanel holds groups, items and recorders in
                // the unit tree, and groups, items and recorders placed directly in ItemList in
                // the flat list.
                for (int i = 0; i < ItemList.Children.Count; i++)
                {
                    if (ItemList.Children[i] is CameraUnitGroup)
                    {
                        CameraUnitGroup Unit_Child = ItemList.Children[i] as CameraUnitGroup;
                        for (int i2 = 0; i2 < Unit_Child.stkPanel.Children.Count; i2++)
                        {
                            if (Unit_Child.stkPanel.Children[i2] is CameraGroup)
                            {
                                // While a recorder is framed, camera containers are skipped once
                                // one change has been counted, leaving the rest of the search to
                                // the old recorder.
                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                                {
                                    if(call_cnt == 1)
                                        continue;
                                }

                                CameraGroup Camera_Group_Child = Unit_Child.stkPanel.Children[i2] as CameraGroup;

                                for (int i3 = 0; i3 < Camera_Group_Child.stkPanel.Children.Count; i3++)
                                {
                                    if (Camera_Group_Child.stkPanel.Children[i3] is CameraItem)
                                    {
                                        CameraItem Camera_Select_Item = Camera_Group_Child.stkPanel.Children[i3] as CameraItem;

                                        // Cameras match on CameraLID alone, with no unit check.
                                        // With camera 3 framed and 5 selected, 3 is hidden and 5
                                        // shown, and call_cnt reaches 2.
                                        if (Camera_Select_Item.CameraLID == camera_id)
                                        {
                                            Camera_Select_Item.FrameBorder.Visibility = Visibility.Visible;
                                            call_cnt++;
                                        }
                                        else
                                        {
                                            if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                            {
                                                if (Camera_Select_Item.CameraLID == Now_Sel_LogicID)
                                                {
                                                    Camera_Select_Item.FrameBorder.Visibility = Visibility.Hidden;
                                                    call_cnt++;
                                                }
                                            }
                                        }
                                        Camera_Select_Item = null;
                                        // This break leaves only the group's loop; the check after
                                        // the group ends the header's loop and the check at the
                                        // bottom ends the outer loop.
                                        if (call_cnt >= 2)
                                        {
                                            break;
                                        }
                                    }
                                }

                                Camera_Group_Child = null;

                            }
                            else if (Unit_Child.stkPanel.Children[i2] is CameraItem)
                            {
                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                                {
                                        if(call_cnt == 1)
                                               continue;
                                    
                                }

                                CameraItem Camera_Item_Child = Unit_Child.stkPanel.Children[i2] as CameraItem;

                                if (Camera_Item_Child.CameraLID == camera_id)
                                {
                                    Camera_Item_Child.FrameBorder.Visibility = Visibility.Visible;
                                    call_cnt++;
                                }
                                else
                                {
                                    if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                    {
                                        if (Camera_Item_Child.CameraLID == Now_Sel_LogicID)
                                        {
                                            Camera_Item_Child.FrameBorder.Visibility = Visibility.Hidden;
                                            call_cnt++;
                                        }
                                    }
                                }
                                Camera_Item_Child = null;
                            }
                            else if (Unit_Child.stkPanel.Children[i2] is RecorderItem)
                            {
                                RecorderItem Recorder_Select_Item = Unit_Child.stkPanel.Children[i2] as RecorderItem;

                                // A recorder inside a header is matched to the old selection by
                                // DvrID alone, whatever Now_Select_Type holds; the RecorderItem
                                // case for ItemList below also compares the unit.
                                if (Recorder_Select_Item.DvrID == Now_Sel_LogicID)
                                {
                                    Recorder_Select_Item.FrameBorder.Visibility = Visibility.Hidden;
                                    call_cnt++;
                                }
                                Recorder_Select_Item = null;
                            }

                            if (call_cnt >= 2)
                            {
                                break;
                            }
                        }
                        Unit_Child = null;
                    }
                    else if (ItemList.Children[i] is CameraGroup)
                    {
                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                        {
                            if (call_cnt == 1)
                                continue;

                        }

                        CameraGroup Camera_Group = ItemList.Children[i] as CameraGroup;

                        for (int i3 = 0; i3 < Camera_Group.stkPanel.Children.Count; i3++)
                        {
                            if (Camera_Group.stkPanel.Children[i3] is CameraItem)
                            {
                                CameraItem Camera_Item = Camera_Group.stkPanel.Children[i3] as CameraItem;

                                if (Camera_Item.CameraLID == camera_id)
                                {
                                    Camera_Item.FrameBorder.Visibility = Visibility.Visible;
                                    call_cnt++;
                                }
                                else
                                {
                                    if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                    {
                                        if (Camera_Item.CameraLID == Now_Sel_LogicID)
                                        {
                                            Camera_Item.FrameBorder.Visibility = Visibility.Hidden;
                                            call_cnt++;
                                        }
                                    }
                                }
                                Camera_Item = null;
                                if (call_cnt >= 2)
                                {
                                    break;
                                }
                            }
                        }
                        Camera_Group = null;
                    }
                    else if (ItemList.Children[i] is CameraItem)
                    {
                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                        {
                            if (call_cnt == 1)
                                continue;

                        }

                        CameraItem Camera_Item = ItemList.Children[i] as CameraItem;

                        if (Camera_Item.CameraLID == camera_id)
                        {
                            Camera_Item.FrameBorder.Visibility = Visibility.Visible;
                            call_cnt++;
                        }
                        else
                        {
                            if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                            {
                                if (Camera_Item.CameraLID == Now_Sel_LogicID)
                                {
                                    Camera_Item.FrameBorder.Visibility = Visibility.Hidden;
                                    call_cnt++;
                                }
                            }
                        }
                        Camera_Item = null;
                    }
                    else if (ItemList.Children[i] is RecorderItem)
                    {
                        RecorderItem Recorder_Select_Item = ItemList.Children[i] as RecorderItem;

                        if ((Recorder_Select_Item.DvrID == Now_Sel_LogicID) && (Recorder_Select_Item.UnitID == Now_Sel_UnitID))
                        {
                            Recorder_Select_Item.FrameBorder.Visibility = Visibility.Hidden;
                            call_cnt++;
                        }
                        Recorder_Select_Item = null;
                    }

                    if (call_cnt >= 2)
                    {
                        break;
                    }
                }
                // The new selection is stored even when no item matched camera_id; the unit goes
                // back to -1 because cameras are tracked without one.
                Now_Select_Type = (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0;
                Now_Sel_LogicID = camera_id;
                Now_Sel_UnitID = -1;

            }
            else if (recorder_id > -1)//レコーダ番号あり
            {
                // Nothing framed: one change, showing the new recorder, ends the search.
                if (Now_Select_Type == -1)
                {
                    call_cnt++;
                }
                else if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                {
                    // Selecting the recorder that is already framed changes nothing. In the flat
                    // list the same number can belong to another unit, so the unit must match too.
                    if (Now_Sel_LogicID == recorder_id && Now_Sel_UnitID == Rec_unit_id)
                    {
                        return;
                    }
                }

                for (int i = 0; i < ItemList.Children.Count; i++)
                {
                    if (ItemList.Children[i] is CameraUnitGroup)
                    {
                        CameraUnitGroup Unit_Child = ItemList.Children[i] as CameraUnitGroup;
                        for (int i2 = 0; i2 < Unit_Child.stkPanel.Children.Count; i2++)
                        {
                            if (Unit_Child.stkPanel.Children[i2] is CameraGroup)
                            {
                                // Camera containers are searched only until one change is counted:
                                // with a camera framed that change is its hiding, and with nothing
                                // framed they are skipped entirely.
                                if (call_cnt >= 1)
                                    continue;

                                CameraGroup Camera_Group_Child = Unit_Child.stkPanel.Children[i2] as CameraGroup;

                                for (int i3 = 0; i3 < Camera_Group_Child.stkPanel.Children.Count; i3++)
                                {
                                    if (Camera_Group_Child.stkPanel.Children[i3] is CameraItem)
                                    {
                                        CameraItem Camera_Item_Child = Camera_Group_Child.stkPanel.Children[i3] as CameraItem;
                                        // Only a framed camera is hidden here; with a recorder
                                        // framed these cameras are walked without any change.
                                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                        {
                                            if (Camera_Item_Child.CameraLID == Now_Sel_LogicID)
                                            {
                                                Camera_Item_Child.FrameBorder.Visibility = Visibility.Hidden;
                                                call_cnt++;
                                            }
                                        }
                                        Camera_Item_Child = null;
                                        if (call_cnt >= 1)
                                        {
                                            break;
                                        }
                                    }
                                }
                                Camera_Group_Child = null;
                            }
                            else if (Unit_Child.stkPanel.Children[i2] is CameraItem)
                            {
                                if (call_cnt >= 1)
                                    continue;

                                CameraItem Camera_Item_Child = Unit_Child.stkPanel.Children[i2] as CameraItem;

                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                {
                                    if (Camera_Item_Child.CameraLID == Now_Sel_LogicID)
                                    {
                                        Camera_Item_Child.FrameBorder.Visibility = Visibility.Hidden;
                                        call_cnt++;
                                    }
                                }
                                Camera_Item_Child = null;
                            }
                            else if (Unit_Child.stkPanel.Children[i2] is RecorderItem)
                            {

                                RecorderItem Recorder_Select_Item = Unit_Child.stkPanel.Children[i2] as RecorderItem;

                                // The new recorder must match both number and unit.
                                if (Recorder_Select_Item.DvrID == recorder_id && Recorder_Select_Item.UnitID == Rec_unit_id)
                                {
                                    Recorder_Select_Item.FrameBorder.Visibility = Visibility.Visible;
                                    call_cnt++;
                                }
                                // With a recorder framed the old one is hidden; inside a header
                                // only its DvrID is compared.
                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                                {
                                    if (Recorder_Select_Item.DvrID == Now_Sel_LogicID)
                                    {
                                        Recorder_Select_Item.FrameBorder.Visibility = Visibility.Hidden;
                                        call_cnt++;
                                    }
                                }
                                Recorder_Select_Item = null;
                            }

                            if (call_cnt >= 2)
                            {
                                break;
                            }
                        }
                        Unit_Child = null;
                    }
                    else if (ItemList.Children[i] is CameraGroup)
                    {
                        if (call_cnt >= 1)
                            continue;

                        CameraGroup Camera_Group = ItemList.Children[i] as CameraGroup;

                        for (int i3 = 0; i3 < Camera_Group.stkPanel.Children.Count; i3++)
                        {
                            if (Camera_Group.stkPanel.Children[i3] is CameraItem)
                            {
                                CameraItem Camera_Item = Camera_Group.stkPanel.Children[i3] as CameraItem;

                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                {
                                    if (Camera_Item.CameraLID == Now_Sel_LogicID)
                                    {
                                        Camera_Item.FrameBorder.Visibility = Visibility.Hidden;
                                        call_cnt++;
                                    }
                                }
                                Camera_Item = null;
                                if (call_cnt >= 1)
                                {
                                    break;
                                }
                            }
                        }
                        Camera_Group = null;
                    }
                    else if (ItemList.Children[i] is CameraItem)
                    {
                        if (call_cnt >= 1)
                            continue;

                        CameraItem Camera_Item = ItemList.Children[i] as CameraItem;

                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                        {
                            if (Camera_Item.CameraLID == Now_Sel_LogicID)
                            {
                                Camera_Item.FrameBorder.Visibility = Visibility.Hidden;
                                call_cnt++;
                            }
                        }
                        Camera_Item = null;
                    }
                    else if (ItemList.Children[i] is RecorderItem)
                    {

                        RecorderItem Recorder_Select_Item = ItemList.Children[i] as RecorderItem;

                        if (Recorder_Select_Item.DvrID == recorder_id && Recorder_Select_Item.UnitID == Rec_unit_id)
                        {
                            Recorder_Select_Item.FrameBorder.Visibility = Visibility.Visible;
                            call_cnt++;
                        }
                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                        {
                            if ((Recorder_Select_Item.DvrID == Now_Sel_LogicID) && (Recorder_Select_Item.UnitID == Now_Sel_UnitID))
                            {
                                Recorder_Select_Item.FrameBorder.Visibility = Visibility.Hidden;
                                call_cnt++;
                            }
                        }
                        Recorder_Select_Item = null;
                    }

                    if (call_cnt >= 2)
                    {
                        break;
                    }
                }
                // Stores the recorder and its unit as the framed item, even when nothing matched.
                Now_Select_Type = (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1;
                Now_Sel_LogicID = recorder_id;
                Now_Sel_UnitID = Rec_unit_id;
            }
            else         //カメラ/レコーダいずれも無指定
            {
                // Nothing framed means nothing to hide, so the call returns at once.
                if (Now_Select_Type == -1)
                {
                    return;
                }
                for (int i = 0; i < ItemList.Children.Count; i++)
                {
                    if (ItemList.Children[i] is CameraUnitGroup)
                    {
                        CameraUnitGroup Unit_Child = ItemList.Children[i] as CameraUnitGroup;
                        for (int i2 = 0; i2 < Unit_Child.stkPanel.Children.Count; i2++)
                        {
                            if (Unit_Child.stkPanel.Children[i2] is CameraGroup)
                            {
                                // With a recorder framed, camera containers are skipped; with a
                                // camera framed, recorders pass through the type checks unchanged.
                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                                {
                                    continue;
                                }

                                CameraGroup Camera_Group_Child = Unit_Child.stkPanel.Children[i2] as CameraGroup;
                                for (int i3 = 0; i3 < Camera_Group_Child.stkPanel.Children.Count; i3++)
                                {
                                    if (Camera_Group_Child.stkPanel.Children[i3] is CameraItem)
                                    {
                                        CameraItem Camera_Item_Child = Camera_Group_Child.stkPanel.Children[i3] as CameraItem;
                                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                        {
                                            if (Camera_Item_Child.CameraLID == Now_Sel_LogicID)
                                            {
                                                Camera_Item_Child.FrameBorder.Visibility = Visibility.Hidden;
                                                call_cnt++;
                                            }
                                        }
                                        Camera_Item_Child = null;
                                        if (call_cnt >= 1)
                                        {
                                            break;
                                        }
                                    }
                                }

                                Camera_Group_Child = null;
                            }
                            else if (Unit_Child.stkPanel.Children[i2] is CameraItem)
                            {
                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                                {
                                    continue;
                                }

                                CameraItem Camera_Item_Child = Unit_Child.stkPanel.Children[i2] as CameraItem;

                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                {
                                    if (Camera_Item_Child.CameraLID == Now_Sel_LogicID)
                                    {
                                        Camera_Item_Child.FrameBorder.Visibility = Visibility.Hidden;
                                        call_cnt++;
                                    }
                                }
                                Camera_Item_Child = null;
                            }
                            else if (Unit_Child.stkPanel.Children[i2] is RecorderItem)
                            {
                                RecorderItem Recorder_Select_Item = Unit_Child.stkPanel.Children[i2] as RecorderItem;

                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                                {
                                    if (Recorder_Select_Item.DvrID == Now_Sel_LogicID)
                                    {
                                        Recorder_Select_Item.FrameBorder.Visibility = Visibility.Hidden;
                                        call_cnt++;
                                    }
                                }
                                Recorder_Select_Item = null;
                            }

                            // One hidden frame ends the search.
                            if (call_cnt >= 1)
                            {
                                break;
                            }
                        }
                        Unit_Child = null;
                    }
                    else if (ItemList.Children[i] is CameraGroup)
                    {
                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                        {
                            continue;
                        }

                        CameraGroup Camera_Group = ItemList.Children[i] as CameraGroup;

                        for (int i3 = 0; i3 < Camera_Group.stkPanel.Children.Count; i3++)
                        {
                            if (Camera_Group.stkPanel.Children[i3] is CameraItem)
                            {
                                CameraItem Camera_Item = Camera_Group.stkPanel.Children[i3] as CameraItem;

                                if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                                {
                                    if (Camera_Item.CameraLID == Now_Sel_LogicID)
                                    {
                                        Camera_Item.FrameBorder.Visibility = Visibility.Hidden;
                                        call_cnt++;
                                    }
                                }
                                Camera_Item = null;
                                if (call_cnt >= 1)
                                {
                                    break;
                                }
                            }
                        }
                        Camera_Group = null;
                    }
                    else if (ItemList.Children[i] is CameraItem)
                    {

                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                        {
                            continue;
                        }

                        CameraItem Camera_Item = ItemList.Children[i] as CameraItem;

                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                        {
                            if (Camera_Item.CameraLID == Now_Sel_LogicID)
                            {
                                Camera_Item.FrameBorder.Visibility = Visibility.Hidden;
                                call_cnt++;
                            }
                        }
                        Camera_Item = null;

                    }
                    else if (ItemList.Children[i] is RecorderItem)
                    {
                        RecorderItem Recorder_Select_Item = ItemList.Children[i] as RecorderItem;

                        if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)//レコーダ選択中
                        {
                            if ((Recorder_Select_Item.DvrID == Now_Sel_LogicID) && (Recorder_Select_Item.UnitID == Now_Sel_UnitID))
                            {
                                Recorder_Select_Item.FrameBorder.Visibility = Visibility.Hidden;
                                call_cnt++;
                            }
                        }
                        Recorder_Select_Item = null;

                    }

                    if (call_cnt >= 1)
                    {
                        break;
                    }
                }
                // Now_Sel_UnitID keeps its value here; only the type and logical ID are reset.
                Now_Select_Type = -1;
                Now_Sel_LogicID = -1;

            }
        }

        /// <summary>
        /// Keeps the clicked camera's keys, in the form that clearCamItemVisibility compares.
        /// </summary>
        private void setClickedCamItem(CameraItem cameraItem)
        {
            // A null item, which comes from a sender that is not a CameraItem, leaves the stored
            // keys unchanged.
            if (cameraItem != null)
            {
                c_UnitID = cameraItem.UnitID;
                // Keeps the same five characters that clearCamItemVisibility compares; an ItemLeft
                // of abcdefgh gives cdefg.
                c_LeftItem = cameraItem.ItemLeft.Substring(2, 5);
            }
        }

        /// <summary>
        /// Forgets the selection when the hidden camera is the framed one, so that selecting it
        /// again frames it instead of returning early.
        /// </summary>
        private void forgetCamSelection(CameraItem cameraItem)
        {
            // A framed recorder with the same number is untouched, since the stored type must mark
            // a camera.
            if (Now_Select_Type == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0 && cameraItem.CameraLID == Now_Sel_LogicID)
            {
                Now_Sel_LogicID = -1;
                Now_Select_Type = -1;
            }
        }

        /// <summary>
        /// 左カラムコンポーネントの表示初期化
        /// </summary>
        public void clearCamItemVisibility()
        {
            short call_cnt = 0;
            // Hides the frame of the camera whose unit text equals c_UnitID and whose ItemLeft
            // characters 2 to 6 (Substring(2, 5)) equal c_LeftItem, then forgets both keys. Does
            // nothing unless both are set. The unit tree holds the cameras in each unit's stkPanel,
            // the flat list in ItemList itself. An ItemLeft shorter than 7 characters makes
            // Substring throw.
            if (!String.IsNullOrEmpty(c_UnitID) && !String.IsNullOrEmpty(c_LeftItem))
            {
                CameraItem cameraItem;
                CameraGroup cameraGroup;
                // In the unit tree the cameras sit in each header's stkPanel; with no headers the
                // list itself is searched.
                List<Panel> cameraPanels = ItemList.Children.OfType<CameraUnitGroup>().Select(u => (Panel)u.stkPanel).ToList();
                if (cameraPanels.Count == 0)
                {
                    cameraPanels.Add(ItemList);
                }
                foreach (Panel stkPanel in cameraPanels)
                {
                    for (int i = 0; i < stkPanel.Children.Count; i++)
                    {
                        var cameraObj = stkPanel.Children[i];
                        if (cameraObj is CameraItem)
                        {
                            cameraItem = cameraObj as CameraItem;
                            if (cameraItem.UnitID == c_UnitID && cameraItem.ItemLeft.Substring(2, 5) == c_LeftItem)
                            {
                                cameraItem.FrameBorder.Visibility = Visibility.Hidden;
                                call_cnt++;
                                forgetCamSelection(cameraItem);
                                // Stops scanning this panel at the first match; the loop over
                                // panels stops at the check below.
                                break;
                            }
                            cameraItem = null;
                        }
                        else if (cameraObj is CameraGroup)
                        {
                            cameraGroup = cameraObj as CameraGroup;
                            for (int j = 0; j < cameraGroup.stkPanel.Children.Count; j++)
                            {
                                var obj = cameraGroup.stkPanel.Children[j];
                                if (obj is CameraItem)
                                {
                                    cameraItem = obj as CameraItem;
                                    if (cameraItem.UnitID == c_UnitID && cameraItem.ItemLeft.Substring(2, 5) == c_LeftItem)
                                    {
                                        cameraItem.FrameBorder.Visibility = Visibility.Hidden;
                                        call_cnt++;
                                        forgetCamSelection(cameraItem);
                                        // This break leaves only the group's loop; the panel's
                                        // scan continues with its next child, and only the check
                                        // after the panel ends the search.
                                        break;
                                    }
                                    cameraItem = null;
                                }
                            }
                            cameraGroup = null;
                        }
                    }

                    if (call_cnt >= 1)
                    {
                        break;
                    }
                }

                // The keys are cleared even when no camera matched, so a second call does nothing.
                c_UnitID = null;
                c_LeftItem = null;
            }
        }

        /// <summary>
        /// Refreshes the HLS display of every camera and recorder of unit lUnitId from the values
        /// held in the tables; XML_INFO is not queried again here.
        /// </summary>
        public void UpdateHlsStatus(short lUnitId)
        {
            try
            {
                // Walks the same shapes as setCamItemVisibility: headers holding groups, items and
                // recorders, or those placed directly in ItemList.
                for (int i = 0; i < ItemList.Children.Count; i++)
                {
                    if (ItemList.Children[i] is CameraUnitGroup)
                    {
                        CameraUnitGroup Unit_Child = ItemList.Children[i] as CameraUnitGroup;
                        for (int i2 = 0; i2 < Unit_Child.stkPanel.Children.Count; i2++)
                        {
                            if (Unit_Child.stkPanel.Children[i2] is CameraGroup)
                            {
                                CameraGroup Camera_Group_Child = Unit_Child.stkPanel.Children[i2] as CameraGroup;
                                for (int i3 = 0; i3 < Camera_Group_Child.stkPanel.Children.Count; i3++)
                                {
                                    if (Camera_Group_Child.stkPanel.Children[i3] is CameraItem)
                                    {
                                        CameraItem Camera_Select_Item = Camera_Group_Child.stkPanel.Children[i3] as CameraItem;
                                        // Items of other units return at once inside
                                        // UpdateHlsStatusExec.
                                        UpdateHlsStatusExec(lUnitId, ref Camera_Select_Item);
                                        Camera_Select_Item = null;
                                    }
                                }
                                Camera_Group_Child = null;
                            }
                            else if (Unit_Child.stkPanel.Children[i2] is CameraItem)
                            {
                                CameraItem Camera_Item_Child = Unit_Child.stkPanel.Children[i2] as CameraItem;
                                UpdateHlsStatusExec(lUnitId, ref Camera_Item_Child);
                                Camera_Item_Child = null;
                            }
                            else if (Unit_Child.stkPanel.Children[i2] is RecorderItem)
                            {
                                RecorderItem Recorder_Select_Item = Unit_Child.stkPanel.Children[i2] as RecorderItem;
                                UpdateHlsStatusExec(lUnitId, ref Recorder_Select_Item);
                                Recorder_Select_Item = null;
                            }
                        }
                        Unit_Child = null;
                    }
                    else if (ItemList.Children[i] is CameraGroup)
                    {
                        CameraGroup Camera_Group = ItemList.Children[i] as CameraGroup;

                        for (int i3 = 0; i3 < Camera_Group.stkPanel.Children.Count; i3++)
                        {
                            if (Camera_Group.stkPanel.Children[i3] is CameraItem)
                            {
                                CameraItem Camera_Item = Camera_Group.stkPanel.Children[i3] as CameraItem;
                                UpdateHlsStatusExec(lUnitId, ref Camera_Item);
                                Camera_Item = null;
                            }
                        }
                        Camera_Group = null;
                    }
                    else if (ItemList.Children[i] is CameraItem)
                    {
                        CameraItem Camera_Item = ItemList.Children[i] as CameraItem;
                        UpdateHlsStatusExec(lUnitId, ref Camera_Item);
                        Camera_Item = null;
                    }
                    else if (ItemList.Children[i] is RecorderItem)
                    {
                        RecorderItem Recorder_Select_Item = ItemList.Children[i] as RecorderItem;
                        UpdateHlsStatusExec(lUnitId, ref Recorder_Select_Item);
                        Recorder_Select_Item = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the walk, so items not yet reached keep their old display;
                // the error is logged at Verbose level.
                if (onNotifyLogMessage != null)
                    onNotifyLogMessage.Invoke(null, new RecvArg("[CALL][CameraPanel] UpdateHlsStatus ERROR=" + ex.Message, LogLevel.Verbose));
            }
        }

        private void UpdateHlsStatusExec(short lUnitId, ref CameraItem lCamItem)
        {
            // CameraItem.UnitID is text, so the number is formatted for comparison: unit 3 matches
            // "3" but not "03".
            if (lUnitId.ToString() != lCamItem.UnitID)
            {
                return;
            }

            int hlsSts = GetHlsStsbyCamLID(lUnitId, lCamItem.CameraLID);
            lCamItem.UpdateDispHlsStatus(hlsSts);
        }

        private int GetHlsStsbyCamLID(short lUnitId, int camLID)
        {
            int val = 0;
            try
            {
                // The filter is built from two integers, so it is a valid expression; only the
                // first matching row is read.
                DataRow[] camInfo = cameraDataTable.Select("UnitID = " + lUnitId.ToString() + " AND LogicalID = " + camLID.ToString());
                foreach (DataRow Row in camInfo)
                {
                    // With no matching row val stays 0; a DBNull status gives an empty string,
                    // TryParse fails and sets val to 0.
                    int.TryParse(Row["HlsStatus"].ToString(), out val);
                    break;
                }
                camInfo = null;
            }
            catch (Exception)
            {
            }

            return val;
        }

        private void UpdateHlsStatusExec(short lUnitId, ref RecorderItem lRecItem)
        {
            // RecorderItem.UnitID is compared as a number, unlike the camera case.
            if (lUnitId != lRecItem.UnitID)
            {
                return;
            }

            int hlsSts = GetHlsStsbyRecLID(lUnitId, lRecItem.DvrID);
            lRecItem.UpdateDispHlsStatus(hlsSts);
        }

        private int GetHlsStsbyRecLID(short lUnitId, int recLID)
        {
            int val = 0;
            try
            {
                // Only RecorderDataTable is searched; backup recorder rows carry no status.
                DataRow[] recInfo = RecorderDataTable.Select("UnitID = " + lUnitId.ToString() + " AND LogicalID = " + recLID.ToString());
                foreach (DataRow Row in recInfo)
                {
                    int.TryParse(Row["HlsStatus"].ToString(), out val);
                    break;
                }
                recInfo = null;
            }
            catch (Exception)
            {
            }

            return val;
        }

        /// <summary>
        /// Redraws the open unit of the unit tree in a new tree type from the tables already
        /// loaded, without a new XML request.
        /// </summary>
        internal void Rebulid(int iCameraTreeType)
        {
            CameraUnitGroup Unit_grp = null;
            for (int i = 0; i < ItemList.Children.Count; i++)
            {
                // Each child is cast to CameraUnitGroup, which holds in the unit tree.
                if (((CameraUnitGroup)ItemList.Children[i]).UnitID == Now_Select_UnitID)
                {
                    Unit_grp = ItemList.Children[i] as CameraUnitGroup;
                    break;
                }
            }
            if (Unit_grp != null)
            {
                // The previous selection refers to controls that RemoveItem is about to drop.
                Now_Sel_LogicID = -1;
                Now_Select_Type = -1;
                Unit_grp.RemoveItem();
                // TYPE_1 draws cameras by logical ID with no groups; every other value goes to the
                // grouped branch.
                if (iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)
                {
                    cameraDataTable.DefaultView.Sort = "LogicalID ASC";
                    Unit_grp.addItem(cameraDataTable, XML_INFO.iPROSetup);
                }
                else
                {
                    // Group list rules as in setCamGroupHome: first appearance in Rows, capped at
                    // MAX_CAM_GROUP_NUM, -1 last.
                    List<int> lstCameraGroupID = new List<int>();
                    foreach (DataRow dr in cameraDataTable.Rows)
                    {
                        if (lstCameraGroupID.Count >= MAX_CAM_GROUP_NUM)
                            break;

                        if (!lstCameraGroupID.Contains((int)dr["CamGroupID"]))
                        {
                            lstCameraGroupID.Add((int)dr["CamGroupID"]);
                        }
                    }

                    if (lstCameraGroupID.Contains(-1))
                    {
                        lstCameraGroupID.Remove(-1);
                        lstCameraGroupID.Add(-1);
                    }
                    {
                        DataView dv = cameraDataTable.DefaultView;

                        // For a value that is neither TYPE_0 nor TYPE_2, the Sort left by the
                        // previous drawing stays in force.
                        if (iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                        {
                            dv.Sort = "CamGroupID ASC,LogicalID ASC";
                        }
                        else if (iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_2)
                        {
                            dv.Sort = "CamGroupID ASC,Title ASC";
                        }
                        Unit_grp.addGroup(lstCameraGroupID, cameraDataTable, XML_INFO.iPROSetup);
                    }
                }
                // Recorders are added again with the view's current sort, and the header is
                // resized once everything is in.
                Unit_grp.addRecorder(RecorderDataTable, XML_INFO.iPROSetup);
                Unit_grp.Resize();
            }
            // The new type is kept even when no open header was found.
            _iCameraTreeType = iCameraTreeType;
        }

        internal void setXMLGlobal(int iCameraTreeType)
        {
            // Builds the flat layout directly in ItemList, without unit headers: cameras of every
            // unit, grouped or flat, followed by the recorders of every unit. A failed unit list
            // leaves the panel empty without a report.
            _iCameraTreeType = iCameraTreeType;
            Now_Sel_LogicID = -1;
            Now_Select_Type = -1;
            AllItemRemove();

            // The fill methods append, so the tables are emptied before all units are gathered.
            if (cameraDataTable.Rows.Count > 0)
                cameraDataTable.Clear();
            if (RecorderDataTable.Rows.Count > 0)
                RecorderDataTable.Clear();
            if (BackupRecorderDataTable.Rows.Count > 0)
                BackupRecorderDataTable.Clear();

            // Only sHomeUnitID is refreshed here; HomeUnitID and Now_Select_UnitID keep the values
            // from the last setXML.
            sHomeUnitID = XML_INFO.UnitID;
            ResultDat resXML = XML_INFO.getStructureList((int)eDATE_KIND.UNIT, 0, sHomeUnitID);

            if (resXML.ErrorCode != -1)
            {
                Dictionary<short, string> dict = new Dictionary<short, string>();
                XElement root = XElement.Parse(resXML.XmlData);
                IEnumerable<XElement> unitElements =
                    from el in root.Descendants("Unit")
                    select el; // element(ノード)の取得
                foreach (XElement unitElement in unitElements)
                {
                    try
                    {
                        dict[(short)(int)unitElement.Attribute("UnitID")] = (string)unitElement.Attribute("UnitName");
                    }
                    catch
                    {
                    }
                }

                SortedDictionary<short, string> sortedDict = new SortedDictionary<short, string>(dict);

                // Nothing is loaded unless the home unit is in the list.
                if (sortedDict.Keys.Contains(sHomeUnitID))
                {
                    // Home recorders are appended first, then the others by ascending ID, while
                    // cameras come in ascending ID with home in its place. With units 1, 2, 5 and
                    // home 2: cameras 1, 2, 5 and recorders 2, 1, 5.
                    setRecorderGlobalTable(sHomeUnitID, sortedDict[sHomeUnitID]);
                    setBackupRecorderGlobalTable(sHomeUnitID, sortedDict[sHomeUnitID]);

                    foreach (short item in sortedDict.Keys)
                    {
                        // The result is ignored; a failing unit simply adds no cameras.
                        setCameraDataTable(item, sortedDict[item]);
                        if (item != sHomeUnitID)
                        {
                            setRecorderGlobalTable(item, sortedDict[item]);
                            setBackupRecorderGlobalTable(item, sortedDict[item]);
                        }
                    }
                    if (cameraDataTable.Rows.Count > 0)
                    {
                        if ((iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_0)
                            || (iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_2))
                        {
                            cameraDataTable.DefaultView.Sort = "CamGroupID ASC,LogicalID ASC";
                            if (iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_2)
                            {
                                cameraDataTable.DefaultView.Sort = "CamGroupID ASC,Title ASC";
                            }

                            // Collected over all units with no cap; the same CamGroupID in two
                            // units ends up in one CameraGroup, since AddCameraGroup filters on
                            // the ID alone.
                            List<int> lstCameraGroupID = new List<int>();
                            foreach (DataRow dr in cameraDataTable.Rows)
                            {
                                if (!lstCameraGroupID.Contains((int)dr["CamGroupID"]))
                                {
                                    lstCameraGroupID.Add((int)dr["CamGroupID"]);
                                }
                            }
                            if (lstCameraGroupID.Contains(-1))
                            {
                                lstCameraGroupID.Remove(-1);
                                lstCameraGroupID.Add(-1);
                            }
                            AddCameraGroup(lstCameraGroupID, cameraDataTable);
                        }
                        else if (iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)
                        {
                            cameraDataTable.DefaultView.Sort = "LogicalID ASC";
                            // Cameras of all units in one run by logical ID, so equal IDs from
                            // different units sit next to each other.
                            AddCameraItem(cameraDataTable.DefaultView);
                        }
                    }
                    // No Sort is set here, so the order follows any Sort left on DefaultView, such
                    // as the one setRecGroupHome sets; with none it is the import order.
                    if (RecorderDataTable.Rows.Count > 0)
                    {
                        AddRecorderItem(RecorderDataTable.DefaultView);
                    }
                }
            }
        }

        /// <summary>
        /// コントロールの作成　カメラ関連
        /// </summary>
        private void AddCameraGroup(List<int> CamGroupIDList, DataTable CameraDataTable)
        {
            // Draws one CameraGroup per ID in list order directly in ItemList, filling each
            // through a RowFilter on DefaultView; the caller's Sort decides the order inside a
            // group.
            DataView lcBeginDV;
            lcBeginDV = CameraDataTable.DefaultView;
            foreach (int GroupElement in CamGroupIDList)
            {
                CameraGroup cam_grp = new CameraGroup();
                cam_grp.onToggleClicked += new RoutedEventHandler(cam_grp_onToggleClicked);
                // Group -1 gets the fixed title and holds the ungrouped cameras.
                if (GroupElement == -1)
                {
                    cam_grp.GroupName = STR_NO_GROUP_NAME;
                    ItemList.Children.Add(cam_grp);

                    // For -1 the filter reads CamGroupID = -1.
                    lcBeginDV.RowFilter = "CamGroupID = " + GroupElement;
                    for (int i = 0; i < lcBeginDV.Count; i++)
                    {
                        CameraItem cam_itm = new CameraItem();
                        cam_itm.SetupItem(lcBeginDV[i].Row, (int)eDRAWTYPE.LG_NORMAL_TYPE, XML_INFO.iPROSetup);
                        cam_itm.Clicked += new RoutedEventHandler(lCam_Clicked);
                        cam_grp.stkPanel.Children.Add(cam_itm);
                        // The toggle button becomes visible only once a group holds a camera.
                        cam_grp.togBut.Visibility = Visibility.Visible;
                        cam_itm = null;
                    }
                    cam_grp = null;
                }
                else
                {
                    lcBeginDV.RowFilter = "CamGroupID = " + GroupElement;
                    // Both callers list only IDs taken from rows, so the filtered view has at
                    // least one row; the group name comes from its first row.
                    string strCamGroupName = lcBeginDV[0]["CamGroupName"] as string;
                    if (!string.IsNullOrEmpty(strCamGroupName))
                    {
                        // The title joins ID and trimmed name, so 3 with " Gate " gives 3_Gate;
                        // without a name the title is just the ID.
                        cam_grp.GroupName = GroupElement + "_" + strCamGroupName.Trim();
                    }
                    else
                    {
                        cam_grp.GroupName = GroupElement.ToString();
                    }

                    ItemList.Children.Add(cam_grp);
                    for (int i = 0; i < lcBeginDV.Count; i++)
                    {
                        CameraItem cam_itm = new CameraItem();
                        cam_itm.SetupItem(lcBeginDV[i].Row, (int)eDRAWTYPE.LG_NORMAL_TYPE, XML_INFO.iPROSetup);
                        cam_itm.Clicked += new RoutedEventHandler(lCam_Clicked);
                        cam_grp.stkPanel.Children.Add(cam_itm);
                        cam_grp.togBut.Visibility = Visibility.Visible;
                        cam_itm = null;
                    }
                    cam_grp = null;
                }
            }
            // The filter is removed so later users of DefaultView, such as RebulidGlobal's TYPE_1
            // branch, see every row again.
            lcBeginDV.RowFilter = null;
            lcBeginDV = null;
        }

        private void cam_grp_onToggleClicked(object sender, RoutedEventArgs e)
        {
            // Flat-list groups toggle like the group case of Unit_onToggleClicked, with no header
            // to resize afterwards.
            CameraGroup grp = sender as CameraGroup;

            if (grp != null)
            {
                if (grp.isOpened == true)
                {//Close
                    grp.Height = 25;
                    grp.isOpened = false;
                }
                else
                {//Open
                    grp.Height += grp.stkPanel.ActualHeight;
                    grp.isOpened = true;
                }
            }
        }

        private void AddCameraItem(DataView CamDV)
        {
            // Adds one CameraItem per view row, in view order, directly to ItemList.
            for (int i = 0; i < CamDV.Count; i++)
            {
                CameraItem cam_itm = new CameraItem();
                cam_itm.SetupItem(CamDV[i].Row, (int)eDRAWTYPE.LG_NORMAL_TYPE, XML_INFO.iPROSetup);
                cam_itm.Clicked += new RoutedEventHandler(lCam_Clicked);
                ItemList.Children.Add(cam_itm);
                cam_itm = null;
            }
        }
        /// <summary>
        /// コンポーネントのイベントを上位に通知する
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント</param>
        private void lCam_Clicked(object sender, RoutedEventArgs e)
        {
            // Same handling as CameraPanel_onItemClicked, for cameras created in the flat list.
            setClickedCamItem(sender as CameraItem);
            if (onClickCameraButton != null)
                onClickCameraButton(sender, e);
        }

        private void AddRecorderItem(DataView RecDV)
        {
            for (int i = 0; i < RecDV.Count; i++)
            {
                // The click handler is attached before SetupItem; each item gets the UnitLogical
                // title type and the device image map.
                RecorderItem rec = new RecorderItem();
                rec.onItemClicked += new RoutedEventHandler(rec_grp_onItemClicked);
                rec.SetupItem(RecDV[i].Row, (int)RecTitleType.UnitLogical, XML_INFO.iPROSetup, hs_dvrImgPath);
                ItemList.Children.Add(rec);
                rec = null;
            }
        }

        private void rec_grp_onItemClicked(object sender, RoutedEventArgs e)
        {
            // Forwards flat-list recorder clicks through the same event as the tree's recorders.
            if (onClickRecTitleButton != null)
                onClickRecTitleButton(sender, e);
        }

        internal void RebulidGlobal(int iCameraTreeType)
        {
            // Rebuilds the flat layout from the tables already loaded. Every value other than
            // TYPE_1 gives groups, sorted inside each group as setXMLGlobal sorts them.
            Now_Sel_LogicID = -1;
            Now_Select_Type = -1;
            // The tables are neither cleared nor reloaded; only the controls are rebuilt.
            AllItemRemove();
            if (iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_1)
            {
                cameraDataTable.DefaultView.Sort = "LogicalID ASC";
                AddCameraItem(cameraDataTable.DefaultView);
            }
            else
            {
                // Group IDs are listed in Rows order before the Sort is set, so the sort affects
                // only the order inside each group.
                List<int> lstCameraGroupID = new List<int>();
                foreach (DataRow dr in cameraDataTable.Rows)
                {
                    if (!lstCameraGroupID.Contains((int)dr["CamGroupID"]))
                    {
                        lstCameraGroupID.Add((int)dr["CamGroupID"]);
                    }
                }
                if (lstCameraGroupID.Contains(-1))
                {
                    lstCameraGroupID.Remove(-1);
                    lstCameraGroupID.Add(-1);
                }
                cameraDataTable.DefaultView.Sort = (iCameraTreeType == (int)eDRAWTYPE.LG_CAMERA_TREE_TYPE_2) ? "CamGroupID ASC,Title ASC" : "CamGroupID ASC,LogicalID ASC";
                AddCameraGroup(lstCameraGroupID, cameraDataTable);
            }
            // Recorders are appended after the cameras with no row check; an empty view adds
            // nothing.
            AddRecorderItem(RecorderDataTable.DefaultView);
            _iCameraTreeType = iCameraTreeType;
        }

        /// <summary>
        /// Empties ItemList from the front, detaching this panel's handlers from each flat-list
        /// control before removing it; unit headers are emptied through RemoveItem instead.
        /// </summary>
        private void AllItemRemove()
        {
            while (ItemList.Children.Count > 0)
            {
                // Unit headers keep their onTitleClicked and onToggleClicked subscriptions; only
                // RemoveItem is called on them.
                if (ItemList.Children[0] is CameraUnitGroup)
                {
                    (ItemList.Children[0] as CameraUnitGroup).RemoveItem();
                }
                else if (ItemList.Children[0] is CameraGroup)
                {
                    CameraGroup cam_Grp = ItemList.Children[0] as CameraGroup;
                    // AddCameraGroup puts only CameraItems in a flat-list group, so the foreach
                    // cast holds for groups it built.
                    cam_Grp.onToggleClicked -= new RoutedEventHandler(cam_grp_onToggleClicked);
                    foreach (CameraItem cam_itm in cam_Grp.stkPanel.Children)
                    {
                        cam_itm.Clicked -= new RoutedEventHandler(lCam_Clicked);
                    }
                }
                else if (ItemList.Children[0] is CameraItem)
                {
                    (ItemList.Children[0] as CameraItem).Clicked -= new RoutedEventHandler(lCam_Clicked);
                }
                else if (ItemList.Children[0] is RecorderItem)
                {
                    (ItemList.Children[0] as RecorderItem).onItemClicked -= new RoutedEventHandler(rec_grp_onItemClicked);
                }
                // Index 0 is removed on each pass, so the loop ends when the list is empty.
                ItemList.Children.RemoveAt(0);
            }
        }

        #region IDisposable メンバ

        /// <summary>
        /// Clears the image map, disposes the camera and recorder tables and sets these fields to
        /// null; afterwards GlobalCamTable and RecTable return null and a new load throws on the
        /// missing tables.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        { 
            if (disposing == true)
            { 
                hs_dvrImgPath.Clear();
                hs_dvrImgPath = null;
                cameraDataTable.Dispose();
                cameraDataTable = null;
                RecorderDataTable.Dispose();
                RecorderDataTable = null;
            }
        }
        public void Dispose()
        { 
            // Runs the managed cleanup; Dispose(false) would do nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
