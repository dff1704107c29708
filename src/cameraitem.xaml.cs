using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;

using ASM970.Lib.OperationLog;
using ASM970.Lib.XML;
using ASM970.Lib.ResolveHost;

namespace ASM970.control.GUI.LPanel
{
    /// <summary>
    /// cameraitem.xaml の相互作用ロジック
    /// </summary>
    public partial class CameraItem : System.Windows.Controls.UserControl
    {
        #region 定数
        const string STR_IPRO = "NW port";    //iPROSetup値
        /// <summary>
        /// Shown as the group name when a row's CamGroupID is -1.
        /// </summary>
        const string STR_NO_GROUP_NAME = "---------";
        /// <summary>
        /// Milliseconds passed to ResolveHostName in MenuItem_Click.
        /// </summary>
        private const int TIMER_RESOLVEHOST_VAL = 5000;        //ホスト名解決のタイムアウト値（５秒）
        #endregion
        #region 変数
        /// <summary>
        /// Tooltip values filled by SetupItem and returned unchanged by the properties below.
        /// </summary>
        string groupName;
        string groupID;

        string unitName;
        string unitID;

        int cameraLID;

        #endregion

        #region イベント
        /// <summary>
        /// Raised by Button_Click only when a handler is attached, after the click has been logged.
        /// </summary>
        public event RoutedEventHandler Clicked;

        #endregion

        #region DLL接続インスタンス
        /// <summary>
        /// Each item owns one resolver, used only in MenuItem_Click.
        /// </summary>
        private ClsResolveHostName libResolveHost = new ClsResolveHostName();
        #endregion

        public CameraItem()
        {
            InitializeComponent();
        }

        #region 外部アクセスプロパティ
        /// <summary>
        /// 表示用データ（左）
        /// </summary>
        public string ItemLeft
        {
            get
            {
                // Holds the digit string built in SetupItem, which is parsed back to an int for
                // operation logging.
                return this.CameraID.Text;
            }
            set
            {
                this.CameraID.Text = value;
            }
        }

        /// <summary>
        /// 表示用データ（右）
        /// </summary>
        public string ItemRight
        {
            get
            {
                return this.CameraTitle.Text;
            }
            set
            {
                this.CameraTitle.Text = value;
            }
        }

        /// <summary>
        /// グループ名
        /// </summary>
        public string GroupName
        {
            get
            {
                return this.groupName;
            }
            set
            {
                this.groupName = value;
            }
        }

        /// <summary>
        /// グループＩＤ
        /// </summary>
        public string GroupID
        {
            get
            {
                return this.groupID;
            }
            set
            {
                this.groupID = value;
            }
        }

        /// <summary>
        /// ユニット名
        /// </summary>
        public string UnitName
        {
            get
            {
                return this.unitName;
            }
            set
            {
                this.unitName = value;
            }
        }

        /// <summary>
        /// ユニットID
        /// </summary>
        public string UnitID
        {
            get
            {
                return this.unitID;
            }
            set
            {
                this.unitID = value;
            }
        }

        /// <summary>
        /// 論理ID
        /// </summary>
        public int CameraLID
        {
            get
            {
                return this.cameraLID;
            }
            set
            {
                this.cameraLID = value;
            }
        }


        private String _IPA;
        public String IPA
        {
            get { return this._IPA; }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.opeWindow.IsEnabled = false;
                }
                else
                {
                    if (!value.Equals("0.0.0.0"))
                    {
                        if (this.EncModel != null && !this.EncModel.Equals("WV-ASR500"))
                        {
                            this.opeWindow.IsEnabled = true;
                        }
                        else
                        {
                            this.opeWindow.IsEnabled = false;
                        }
                    }
                    else
                    {
                        this.opeWindow.IsEnabled = false;
                    }
                }

                // Stored even when the entry is disabled; MenuItem_Click uses it as the default
                // address.
                this._IPA = value;
            }
        }

        /// <summary>
        /// Default port for the URL when the cached XML does not override it.
        /// </summary>
        public int Port;                    //TCPポート番号
        public string Username;	            //支局ユーザ名
        public string Password;	            //支局パスワード

        private String _iPROSetup;
        public String iPROSetup
        {
            // This setter never enables the entry: an empty value or "1" disables it, and any
            // other value leaves the state that the IPA setter chose.
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.opeWindow.IsEnabled = false;
                }
                else
                {
                    if (value.Equals("1"))
                    {
                        this.opeWindow.IsEnabled = false;
                    }
                }

                this._iPROSetup = value;
            }
            get { return this._iPROSetup; }
        }

        /// <summary>
        /// Read by the IPA setter, so it must be set first for the enable check to see the right
        /// model.
        /// </summary>
        public string EncModel { get; set; }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //クリックイベント発生
            if (Clicked != null)
            {
                int tempInt = 0;
                // Logging happens only for a numeric ItemLeft, and a failed log write is
                // swallowed, so Clicked is still raised.
                if (Int32.TryParse(this.ItemLeft, out tempInt) == true)
                {
                    //操作ログ出力 参照画面起動
                    try
                    {
                        clsCtrlOpeLog.CamTree.CamPanel.Write(clsCtrlOpeLog.CamTree.CamPanel.OpeType.StartRefWinFromCamPanel, tempInt, false);
                    }
                    catch
                    {

                    }
                }
                Clicked(this, e);
            }
            e = null;
        }

        /// <summary>
        /// IPカメラ参照Clickイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

            XMLServerInfo ServerInfo;
            try
            {
                ServerInfo = new XMLServerInfo();
                
                // The file read is <CacheFilePath>cache\<UnitID>_latestrecorder.xml; for UnitID
                // "3" that is 3_latestrecorder.xml. It returns null when the file is missing or
                // unreadable.
                string latestRecorderXml = this.readLatestRecorderFile(ServerInfo.CacheFilePath + "cache\\", UnitID + "_latestrecorder.xml");

                // These are the item's own values; they are replaced only when the XML holds a
                // MainRecorder whose MainIPA equals IPA.
                string recLatestIPA = IPA;
                string recLatestPort = Port.ToString();

                if (!string.IsNullOrEmpty(latestRecorderXml))
                {
                    this.checkLatestRecorderIPA(latestRecorderXml, ref recLatestIPA, ref recLatestPort);
                }
                
                string resolvedIPA = "";

                if (libResolveHost != null)
                {
                    // If resolution fails, the unresolved address is used. If libResolveHost were
                    // null, resolvedIPA would stay empty and no browser would start.
                    if (!libResolveHost.ResolveHostName(recLatestIPA, TIMER_RESOLVEHOST_VAL, ref resolvedIPA))
                    {
                        resolvedIPA = recLatestIPA;
                    }
                }
                if (!string.IsNullOrEmpty(resolvedIPA))
                {
                    System.Diagnostics.Process.Start("iexplore.exe",
                           "http://" + resolvedIPA + ":" + recLatestPort);

                    int tempInt = 0;
                    if (Int32.TryParse(this.ItemLeft, out tempInt) == true)
                    {
                        //操作ログ出力 IPカメラ直接起動ボタン
                        try
                        {
                            clsCtrlOpeLog.CamTree.CamPanel.Write(clsCtrlOpeLog.CamTree.CamPanel.OpeType.IpDirectAccess, tempInt, false);
                        }
                        catch
                        {

                        }

                    }
                }

                ServerInfo = null;
            }
            catch
            {
                ServerInfo = null;
            }
        }

        public void UpdateDispHlsStatus(int iHlsSts)
        {
            try
            {
                // Status 0 gives white text, and any other value gives orange. Comparing against
                // the brush instance skips reassigning a color that is already set.
                if (iHlsSts == 0)
                {
                    if (this.CameraTitle.Foreground != Brushes.White)
                    {
                        this.CameraTitle.Foreground = Brushes.White;
                        this.CameraID.Foreground = Brushes.White;
                    }
                }
                else
                {
                    if (this.CameraTitle.Foreground != Brushes.Orange)
                    {
                        this.CameraTitle.Foreground = Brushes.Orange;
                        this.CameraID.Foreground = Brushes.Orange;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The casts require UnitID as Int16 and LogicalID and Port as Int32. A column of another
        /// type throws InvalidCastException, which this method does not catch.
        /// </summary>
        public void SetupItem(DataRow dtrow, int tType, string strIPROSetup)
        {
            Int16 unit = (Int16)dtrow["UnitID"];
            Int32 lid = (Int32)dtrow["LogicalID"];
            if (tType == (int)CamTitleType.UnitLogical)
            {
                // For example, unit 3 and lid 42 give "03" + "00042" = "0300042"; the else branch
                // gives "0000042".
                this.ItemLeft = unit.ToString("D2") + lid.ToString("D5");
            }
            else
            {
                this.ItemLeft = lid.ToString("D7");
            }

            this.ItemRight = dtrow["Title"].ToString().Trim();

            //ツールチップ項目
            if (dtrow["CamGroupID"].Equals(-1))
            {
                this.GroupName = STR_NO_GROUP_NAME;
                this.GroupID = "-1";
            }
            else
            {
                this.GroupName = dtrow["CamGroupName"].ToString();
                this.GroupID = dtrow["CamGroupID"].ToString();
            }
            this.UnitID = unit.ToString();
            this.UnitName = dtrow["UnitName"].ToString();
            this.CameraLID = lid;
            // Must come before IPA, because the IPA setter reads EncModel.
            this.EncModel = dtrow["EncModel"].ToString();


            this.IPA = dtrow["IPA"].ToString();            //IPAドレス
            this.Port = (Int32)dtrow["Port"];              //ポート番号
            this.Username = dtrow["Username"].ToString();
            this.Password = dtrow["Password"].ToString();
            // Set after IPA so that its disabling overrides an enable from the IPA setter.
            this.iPROSetup = strIPROSetup;
            // A non-numeric HlsStatus throws FormatException here.
            this.UpdateDispHlsStatus(Int32.Parse(dtrow["HlsStatus"].ToString()));
        }
        /// <summary>
        /// 最新再生競合回避ファイルを取得
        /// </summary>
        /// <returns></returns>
        private string readLatestRecorderFile(string path, string fname)
        {
            string retStr = null;

            try
            {
                if (File.Exists(path + fname))
                {
                    using (StreamReader sr = new StreamReader(path + fname, System.Text.Encoding.GetEncoding("utf-8")))
                    {
                        retStr = sr.ReadToEnd();
                        sr.Close();
                    }
                }
                else
                {
                    retStr = null;
                }
            }
            catch (Exception)
            {
                retStr = null;
            }

            return retStr;
        }
        /// <summary>
        /// 最新再生競合回避ファイルのXML情報からコンテキストメニューに表示するIPAを決定する
        /// </summary>
        /// <returns></returns>
        private string checkLatestRecorderIPA(string argXmlString, ref string argLatestIPA, ref string argLatestPort)
        {

            try
            {//メインレコーダーの状態を取得
                XElement x = XElement.Parse(argXmlString);

                //MainRecorder要素を全て探す
                var selectCnt = from n in x.Descendants("MainRecorder")
                                select n;

                foreach (XElement selectedItem in selectCnt)
                {
                    try
                    {
                        // The explicit int conversion throws when RedundantStatus is missing or
                        // not an integer, so the inner catch skips that element.
                        int tempRedundantStatus = (int)(selectedItem.Attribute("RedundantStatus"));
                        string tempMainIPA = (string)(selectedItem.Attribute("MainIPA"));
                        string tempMainPort = (string)(selectedItem.Attribute("MainPort"));

                        string backupIPA = (string)(selectedItem.Attribute("BackupIPA"));
                        if (string.IsNullOrEmpty(backupIPA))
                        {
                            // Defaults applied when the backup attributes are absent or empty.
                            backupIPA = "0.0.0.0";
                        }
                        string backupPort = (string)(selectedItem.Attribute("BackupPort"));
                        if (string.IsNullOrEmpty(backupPort))
                        {
                            backupPort = "80";
                        }

                        if (!string.IsNullOrEmpty(this.IPA) && this.IPA.CompareTo(tempMainIPA) == 0)
                        {
                            if (tempRedundantStatus == 0)
                            {
                                //最新再生競合回避ファイルに記載のインデックスのカメラは切り替わっていないのでIPAはそのまま
                                argLatestIPA = tempMainIPA;
                                argLatestPort = tempMainPort;
                            }
                            else
                            {
                                //最新再生競合回避ファイルに記載のインデックスのカメラは切り替わっているのでIPAは切り替わったIPAを設定して表示
                                argLatestIPA = backupIPA;
                                argLatestPort = backupPort;
                            }
                            // Stops at the first matching element, so later matches are ignored.
                            break;
                        }
                    }
                    catch
                    {

                    }
                }
                x = null;
                selectCnt = null;

                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        private void opeWindow_SubmenuOpened(object sender, RoutedEventArgs e)
        {

        }
    }
}
