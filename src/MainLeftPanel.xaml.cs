/*
 * A WPF user control stacks three child panels for areas, monitors and cameras under toggle
 * buttons. It re-raises the children's events as its own, and it passes rebuild, selection and
 * lookup calls down to them. An open mode picks which of the three grids gets the free height, and
 * a short animation applies it. XML_INFO, and CCNumber for the monitor panel, should be set before
 * any ScreenBuild_ call, because those calls copy them into the child panels. Dispose releases
 * only the camera panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ASM970.Lib.Common;
using ASM970.Lib.XML;
using System.Data;

namespace ASM970.control.GUI.LPanel
{
    /// <summary>
    /// 包含左区域面板类
    /// </summary>
    public partial class MainLeftPanel : UserControl , IDisposable
    {
        #region EventDeclare
        /// <summary>
        /// 区域选择已发生
        /// </summary>
        public event RoutedEventHandler onAreaSelect;

        /// <summary>
        /// 简易布局
        /// </summary>
        public event EventHandler<RecvArg> MapChange;

        /// <summary>
        /// 监视器选择已发生
        /// </summary>
        public event RoutedEventHandler onMonitorSelect;

        /// <summary>
        /// 监视器ロック解除
        /// </summary>
        public event MouseButtonEventHandler onMonitorLock;

        /// <summary>
        /// 監視器を監視會場ｽｸﾘｰﾝへ戻す
        /// </summary>
        public event EventHandler onMonitorRelease;

        /// <summary>
        /// 監視器を別アイコンに変更
        /// </summary>
        public event EventHandler onSeparateChange;
        
        /// <summary>
        /// カメラ選択已発生
        /// </summary>
        public event RoutedEventHandler onCameraSelect;

        /// <summary>
        /// DVRﾏﾙﾁ画面表示 ﾘﾝｸはRoutedEventHandlerで受け取り、CameraIDを抽出すること
        /// </summary>
        public event RoutedEventHandler onDVRMultiScreenSelect;

        /// <summary>
        /// ﾕﾆｯﾄﾀｲﾄﾙｸﾘｯｸ成功
        /// </summary>
        public event RoutedEventHandler onUnitTitleClicked;

        /// <summary>
        /// サーバXML解析で例外処理が発生したイベント
        /// </summary>
        public event EventHandler<XmlAnalyzeArgs> onXmlAnalzeException;

        /// <summary>
        /// ログメッセージ通知イベント
        /// </summary>
        public event EventHandler<RecvArg> onNotifyLogMessage;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainLeftPanel()
        {
            // InitializeComponent has to run first because it creates the named grids and child
            // panels used below; the grids then start at height 0 and stay collapsed until
            // ChangeOpenMode animates them to the AreaOpen layout.
            InitializeComponent();
            m_OpenMode = openmode.AreaOpen;
            grd_Area.Height = 0;
            grd_cam.Height = 0;
            grd_mon.Height = 0;

            // Each area panel event is wired to a handler that re-raises it through this control's
            // event of the same signature, so the host window only needs to subscribe here.
            m_AreaPanel.onClickArea += new RoutedEventHandler(m_AreaPanel_onClickArea);
            m_AreaPanel.AreaMapChange += new EventHandler<RecvArg>(m_AreaPanel_AreaMapChange);
            m_AreaPanel.onXmlAnalzeException += new EventHandler<XmlAnalyzeArgs>(m_AreaPanel_onXmlAnalzeException);
            m_AreaPanel.onNotifyLogMessage += new EventHandler<RecvArg>(m_AreaPanel_onNotifyLogMessage);

            // Monitor events map as follows: single click raises onMonitorSelect, double click
            // raises onMonitorLock, the release button raises onMonitorRelease and the separate
            // icon change raises onSeparateChange.
            m_MonPanel.onClickMonitorItem += new RoutedEventHandler(m_MonPanel_onClickMonitorItem);
            m_MonPanel.onDClickMonitorItem += new MouseButtonEventHandler(m_MonPanel_onDClickMonitorItem);
            m_MonPanel.onReleaseEvent += new EventHandler(m_MonPanel_onReleaseEvent);
            m_MonPanel.onSeparateEvent += new EventHandler(m_MonPanel_onSeparateEvent);
            m_MonPanel.onXmlAnalzeException += new EventHandler<XmlAnalyzeArgs>(m_MonPanel_onXmlAnalzeException);
            m_MonPanel.onNotifyLogMessage += new EventHandler<RecvArg>(m_MonPanel_onNotifyLogMessage);

            // A click on a recorder title in the camera panel is surfaced as
            // onDVRMultiScreenSelect; the other camera events keep their own names.
            m_CamPanel.onClickCameraButton += new RoutedEventHandler(m_CamPanel_onClickCameraButton);
            m_CamPanel.onClickRecTitleButton += new RoutedEventHandler(m_CamPanel_onClickRecTitleButton);
            m_CamPanel.onUnitTitleClicked += new RoutedEventHandler(m_CamPanel_onUnitTitleClicked);
            m_CamPanel.onNotifyLogMessage += new EventHandler<RecvArg>(m_CamPanel_onNotifyLogMessage);
        }

        #region 外部参照プロパティ
        /// <summary>
        /// サーバー情報
        /// </summary>
        public XMLServerInfo XML_INFO { get; set; }
        
        /// <summary>
        /// エリア変更ボタン有効設定
        /// </summary>
        private string _AreaChgRight;

        /// <summary>
        /// 表示モード フラグ (ユニットを右に移動)
        /// </summary>
        public openmode m_OpenMode { get; set; }

        /// <summary>
        /// エリア変更ボタン有効設定
        /// </summary>
        public string AreaChgRight
        {
            get { return _AreaChgRight; }
            set
            {
                // The value is stored locally and pushed to the area panel at assignment time, so
                // the getter returns the last value assigned here.
                _AreaChgRight = value;
                m_AreaPanel.AreaChangeRight = value;
            }
        }
        
        /// <summary>
        /// [19]CC番号
        /// </summary>
        public int CCNumber { get; set; }
        #endregion
        #region AreaPanel
        /// <summary>
        /// AreaPanelの各アイテムがクリックされたら引き渡されるイベント
        /// </summary>
        private void m_AreaPanel_onClickArea(object sender, RoutedEventArgs e)
        {
            //左面イベントが発生した時の動作
            if (onAreaSelect != null)
            {
                // The original sender is passed on, not this control, so subscribers can identify
                // the clicked area item.
                onAreaSelect(sender, e);
            }
        }

        /// <summary>
        /// 設定上に変更があったことをメインへ伝えるイベント
        /// </summary>
        private void m_AreaPanel_AreaMapChange(object sender, RecvArg cla)
        {
            if (MapChange != null)
            {
                // Raised only when someone has subscribed; with no subscriber the change
                // notification is dropped.
                MapChange(sender, cla);
            }
        }

        /// <summary>
        /// ログメッセージ通知イベント
        /// </summary>
        private void m_AreaPanel_onNotifyLogMessage(object sender, RecvArg msg)
        {
            if (onNotifyLogMessage != null)
            {
                onNotifyLogMessage(sender, msg);
            }
            // Assigning null to the parameter only clears this method's local reference;
            // subscribers that kept the argument still hold it.
            msg = null;
        }

        /// <summary>
        /// XML解析時の例外処理
        /// </summary>
        void m_AreaPanel_onXmlAnalzeException(object sender, XmlAnalyzeArgs xaa)
        {
            if (onXmlAnalzeException != null)
            {
                onXmlAnalzeException(sender, xaa);
            }
            // As with the log handler, nulling the parameter does not touch the caller's or any
            // subscriber's reference.
            xaa = null;
        }

        /// <summary>
        /// Collapses the area panel's result to two values: 0 stays 0 and any nonzero result, for
        /// example 5 or -3, becomes -1.
        /// </summary>
        public long selectAreaItem(long AreaID)
        {
            if (m_AreaPanel.selectAreaItem(AreaID) != 0)
            {
                return (-1);
            }
            return (0);
        }

        /// <summary>
        /// //エリアパネル再構築
        /// </summary>
        public void ScreenBuild_AreaPanel()
        {
            // The reference is copied before setXML so the area panel rebuilds from the current
            // server information.
            m_AreaPanel.XML_INFO = XML_INFO;        //XMLServerInfo
            m_AreaPanel.setXML();
        }

        /// <summary>
        /// 選択されていないアイテムを解除する
        /// </summary>
        public void releaseNotSelectedItem(object sender)
        {
            // This overload identifies the item by the sender object; the overload further down
            // identifies it by area ID.
            m_AreaPanel.releaseNotSelectedItem(sender);
        }

        /// <summary>
        /// フォーカスを設定する
        /// </summary>
        public void focusSet(object sender, int selectButton)
        {
            // Passes the selectButton value through unchanged to the area panel.
            m_AreaPanel.focusSet(sender, selectButton);
        }

        /// <summary>
        /// 選択されていないアイテムを解除する(エリアID指定)
        /// </summary>
        public void releaseNotSelectedItem(short AreaId)
        {
            // Same release as the sender overload, keyed by a short area ID.
            m_AreaPanel.releaseNotSelectedItem(AreaId);
        }

        /// <summary>
        /// フォーカスを設定する(エリアID指定)
        /// </summary>
        public void focusSet(short AreaId, int selectButton)
        {
            // Same as the sender overload of focusSet, keyed by area ID.
            m_AreaPanel.focusSet(AreaId, selectButton);
        }

        /// <summary>
        /// エリアアイテム再構築
        /// </summary>
        public void AreaReBuildItem(int unitID)
        {
            // Rebuilds only the items of the given unit rather than the whole area panel.
            m_AreaPanel.AreaReBuildItem(unitID);
        }
        #endregion
        #region MonitorTreePanel
        /// <summary>
        /// MonitorPanelの各アイテムがクリックされたら引き渡されるイベント
        /// </summary>
        private void m_MonPanel_onClickMonitorItem(object sender, RoutedEventArgs e)
        {
            //左面イベントが発生した時の動作
            if (onMonitorSelect != null)
            {
                // Single clicks on monitor items are forwarded as a selection.
                onMonitorSelect(sender, e);
            }
        }

        /// <summary>
        /// MonitorPanelの各アイテムがダブルクリックされたら引き渡されるイベント
        /// </summary>
        private void m_MonPanel_onDClickMonitorItem(object sender, MouseButtonEventArgs e)
        {
            //左面イベントが発生した時の動作
            if (onMonitorLock != null)
            {
                // A double click is forwarded as onMonitorLock, together with its mouse button
                // arguments.
                onMonitorLock(sender, e);
            }
        }

        /// <summary>
        /// MonitorPanelの別アイコン変更が発生したら引き渡されるイベント
        /// </summary>
        private void m_MonPanel_onSeparateEvent(object sender, EventArgs e)
        {
            //左面イベントが発生した時の動作
            if (onSeparateChange != null)
            {
                // The separate icon change carries no data beyond the sender.
                onSeparateChange(sender, e);
            }
        }

        /// <summary>
        /// MonitorPanelの解除ボタンがクリックされたら引き渡されるイベント
        /// </summary>
        private void m_MonPanel_onReleaseEvent(object sender, EventArgs e)
        {
            //左面イベントが発生した時の動作
            if (onMonitorRelease != null)
            {
                // The release button click is forwarded with plain EventArgs.
                onMonitorRelease(sender, e);
            }
        }

        /// <summary>
        /// XML解析時の例外処理
        /// </summary>
        void m_MonPanel_onXmlAnalzeException(object sender, XmlAnalyzeArgs xaa)
        {
            //処理を上へ引き渡す
            if (onXmlAnalzeException != null)
            {
                // Monitor panel XML errors go out through the same onXmlAnalzeException event as
                // the area panel's errors.
                onXmlAnalzeException(sender, xaa);
            }
        }

        /// <summary>
        /// ログメッセージ通知イベント
        /// </summary>
        private void m_MonPanel_onNotifyLogMessage(object sender, RecvArg msg)
        {
            if (onNotifyLogMessage != null)
            {
                // Log messages from all three panels share this single outgoing event; the sender
                // tells them apart.
                onNotifyLogMessage(sender, msg);
            }
            msg = null;
        }

        /// <summary>
        /// 監視器のボーダー表示切替
        /// </summary>
        /// <param name="l_LogicalID">論理ID</param>
        /// <param name="bSetupFlg">True:表示　False:非表示</param>
        public void setMonItemBorderVisibility(string l_LogicalID, bool bSetupFlg)
        {
            // bSetupFlg is passed straight through; true shows the border and false hides it.
            m_MonPanel.setMonItemBorderVisibility(l_LogicalID, bSetupFlg);
        }

        /// <summary>
        /// 自己が会場ﾓﾆﾀｰか判定する
        /// </summary>
        /// <param name="l_LogicalID">論理ID</param>
        /// <returns>True(会場ﾓﾆﾀｰ) / False(会場ﾓﾆﾀｰではない)</returns>
        public bool isHomeMonitor(string l_LogicalID, ref string msg)
        {
            // msg is passed by reference so the monitor panel can write text back to the caller
            // along with the boolean result.
            return m_MonPanel.isHomeMonitor(l_LogicalID, ref msg);
        }

        //モニタパネル再構築
        public void ScreenBuild_MonitorTreePanel(short area_number, int iMonitorTreeType)
        {
            // The server info and the CC number are copied first so the monitor panel has current
            // values when setXML runs.
            m_MonPanel.XML_INFO = XML_INFO;
            m_MonPanel.CCNumber = CCNumber;
            m_MonPanel.setXML(area_number, iMonitorTreeType);
        }

        /// <summary>
        /// 指定したseat_numと一致する会場モニタIDを返す
        /// </summary>
        public short HomeMonitorId(int chNo, int monWinNum)
        {
            // Pure delegation; the returned ID comes directly from the monitor panel's search.
            return m_MonPanel.SearchHomeMonitorId(chNo, monWinNum);
        }
        
        //会場モニタ左面パネルのEmulator_Numberと一致するseat_numを返す
        public int HomeMonitorChannel(string strLogicalID)
        {
            // Pure delegation to the monitor panel's search keyed by logical ID.
            return m_MonPanel.SearchHomeMonitorChannel(strLogicalID);
        }
        #endregion
        #region CameraPanel
        /// <summary>
        /// CameraPanelの各アイテムがクリックされたら引き渡されるイベント
        /// </summary>
        //メインで検査できるように処理を上へ引き渡す
        private void m_CamPanel_onClickCameraButton(object sender, RoutedEventArgs e)
        {
            //左面イベントが発生した時の動作
            if (onCameraSelect != null)
            {
                // Camera button clicks are forwarded unchanged so the main window can handle them.
                onCameraSelect(sender, e);
            }
        }

        // onClickRecTitleButtonを受け取ったら、このイベントで飛ばす。
        private void m_CamPanel_onClickRecTitleButton(object sender, RoutedEventArgs e)
        {
            if (onDVRMultiScreenSelect != null)
            {
                // Subscribers receive the original routed arguments and must extract the camera ID
                // themselves.
                onDVRMultiScreenSelect(sender, e);
            }
        }

        //メインで検査できるように処理を上へ引き渡す
        private void m_CamPanel_onUnitTitleClicked(object sender, RoutedEventArgs e)
        {
            //左面イベントが発生した時の動作
            if (onUnitTitleClicked != null)
            {
                // Unit title clicks are forwarded unchanged.
                onUnitTitleClicked(sender, e);
            }
        }

        /// <summary>
        /// ログメッセージ通知イベント
        /// </summary>
        private void m_CamPanel_onNotifyLogMessage(object sender, RecvArg msg)
        {
            if (onNotifyLogMessage != null)
            {
                // Shares the same outgoing log event as the area and monitor panels.
                onNotifyLogMessage(sender, msg);
            }
            msg = null;
        }

        //カメラのボーダー表示切替
        public void setCamItemVisibility(int camera_id, int recorder_id, short unit_id, bool bSetupFlg)
        {
            // Identifies the camera by camera, recorder and unit ID together and passes the
            // visibility flag through.
            m_CamPanel.setCamItemVisibility(camera_id , recorder_id, unit_id, bSetupFlg);
        }
        
        //カメラパネル再構築
        public void ScreenBuild_CameraTreePanel(int iCameraTreeType)
        {
            // The exact string "1" selects setXML; any other value selects setXMLGlobal. If
            // XML_INFO or its GlobalCamNumbering is null, the Equals call throws a
            // NullReferenceException.
            m_CamPanel.XML_INFO = XML_INFO;
            //カメラの仕分けをNoで行うか、Indexで行うか
            if (XML_INFO.GlobalCamNumbering.Equals("1"))
            {
                m_CamPanel.setXML(iCameraTreeType);
            }
            else
            {
                m_CamPanel.setXMLGlobal(iCameraTreeType);
            }
        }

        //カメラパネル再構築
        public void ScreenRebuild_CameraTreePanel(int iCameraTreeType)
        {
            //カメラの仕分けをNoで行うか、Indexで行うか
            if (XML_INFO.GlobalCamNumbering.Equals("1"))
            {
                // Unlike the build method, this does not reassign m_CamPanel.XML_INFO; only this
                // control's XML_INFO decides between Rebulid and RebulidGlobal.
                m_CamPanel.Rebulid(iCameraTreeType);
            }
            else
            {
                m_CamPanel.RebulidGlobal(iCameraTreeType);
            }
        }

        /// DVR画像ｽｸﾘｰﾝ用にカメラ情報へアクセスする
        /// クライアント情報ファイルから選択されたカメラ情報を返す
        public DataTable getCameraDataTable
        {
            // Read from the camera panel on every access, so callers see its current table and not
            // a copy made here.
            get { return (m_CamPanel.GlobalCamTable); }
        }

        /// DVR画像ｽｸﾘｰﾝ用にレコーダー情報へアクセスする
        /// クライアント情報ファイルから選択されたレコーダー情報を返す
        public DataTable getRecorderDataTable
        {
            // Read live from the camera panel on each access, like the camera table.
            get { return (m_CamPanel.RecTable); }
        }

        /// DVR画像ｽｸﾘｰﾝ用に選択ﾕﾆｯﾄｴﾘｱへアクセスする
        public short getNowSelectUnitID
        {
            // Returns the unit the camera panel currently holds as selected.
            get { return (m_CamPanel.NowSelUnitID); }
        }

        /// <summary>
        /// ユニットのHLS状態を更新する
        /// </summary>
        public void UpdateHlsStatus(short lUnitId)
        {
            // Delegates the HLS update for one unit to the camera panel.
            m_CamPanel.UpdateHlsStatus(lUnitId);
        }
        #endregion CameraTreePanel

        #region UserControlEvent

        #region SizeChanged
        /// <summary>
        /// 包含すればコントロールのサイズが変更されたイベント
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //エリア、監視器、カメラのサイズを決定する
            ChangeOpenMode();            
        }
        #endregion SizeChanged

        #region ContorolSizeChanged
        /// <summary>
        /// 区域ボタン押下時
        /// </summary>
        private void btn_Area_Click(object sender, RoutedEventArgs e)
        {
            // Area button toggle: if the area section is already open it switches to MonCamOpen;
            // from any other mode it switches to AreaOpen.
            switch (m_OpenMode)
            {
                case openmode.AreaOpen:
                    m_OpenMode = openmode.MonCamOpen;
                    break;
                default:
                    m_OpenMode = openmode.AreaOpen;
                    break;
            }
            ChangeOpenMode();
        }

        /// <summary>
        /// 监视器ボタン押下時
        /// </summary>
        private void btn_Mon_Click(object sender, RoutedEventArgs e)
        {
            // Monitor button toggle: MonitorOpen goes back to MonCamOpen, and any other mode opens
            // the monitor section alone.
            switch (m_OpenMode)
            {
                case openmode.MonitorOpen:
                    m_OpenMode = openmode.MonCamOpen;
                    break;
                default:
                    m_OpenMode = openmode.MonitorOpen;
                    break;
            }
            ChangeOpenMode();
        }

        /// <summary>
        /// 摄像机ボタン押下時
        /// </summary>
        private void btn_Cam_Click(object sender, RoutedEventArgs e)
        {
            // Camera button toggle: CameraOpen goes back to MonCamOpen, and any other mode opens
            // the camera section alone.
            switch (m_OpenMode)
            {
                case openmode.CameraOpen:
                    m_OpenMode = openmode.MonCamOpen;
                    break;
                default:
                    m_OpenMode = openmode.CameraOpen;
                    break;
            }
            ChangeOpenMode();
        }

        //任意で変更
        public void ChgOpenMode()
        {
            // Public entry point so the host can re-apply the layout, for example after setting
            // m_OpenMode directly.
            ChangeOpenMode();
        }
        /// <summary>
        /// 開閉コントロール切り替え
        /// </summary>
        private void ChangeOpenMode()
        {
            // The free height is ActualHeight minus the three button heights minus the 10 offset.
            // For example, 600 - (30 + 30 + 30) - 10 = 500, so AreaOpen gives the area 500, and
            // MonCamOpen gives the monitor and camera 250 each.
            double mod_area, mod_mon,mod_cam;
            double Offset = 10;
            switch (m_OpenMode)
            {
                case openmode.AreaOpen:
                    mod_area = this.ActualHeight - (btn_Area.Height + btn_Mon.Height + btn_Cam.Height) - Offset;
                    // A negative result, for example while the control is shorter than its
                    // buttons, skips the animation and leaves the previous heights in place.
                    if (mod_area < 0)
                    {
                        break;
                    }
                    mod_mon = 0;
                    mod_cam = 0;
                    MakeAnimation(mod_area, mod_mon, mod_cam);
                    break;
                case openmode.MonCamOpen:
                    mod_area = 0;
                    // The free height is split evenly between monitor and camera, and the area
                    // collapses to 0.
                    mod_mon = (this.ActualHeight - (btn_Area.Height + btn_Mon.Height + btn_Cam.Height) - Offset) / 2;
                    if (mod_mon < 0)
                    {
                        break;
                    }
                    mod_cam = mod_mon;
                    MakeAnimation(mod_area, mod_mon, mod_cam);
                    break;
                case openmode.MonitorOpen:
                    mod_mon = this.ActualHeight - (btn_Area.Height + btn_Mon.Height + btn_Cam.Height) - Offset;
                    if (mod_mon < 0)
                    {
                        break;
                    }
                    mod_area = 0;
                    mod_cam = 0;
                    MakeAnimation(mod_area, mod_mon, mod_cam);
                    break;
                case openmode.CameraOpen:
                    mod_cam = this.ActualHeight - (btn_Area.Height + btn_Mon.Height + btn_Cam.Height) - Offset;
                    if (mod_cam < 0)
                    {
                        break;
                    }
                    mod_area = 0;
                    mod_mon = 0;
                    MakeAnimation(mod_area, mod_mon, mod_cam);
                    break;
            }
        }

        /// <summary>
        /// Builds a storyboard with one Height animation for each grid, all running 150 ms. No From
        /// value is set, so each grid animates from its current height, and a mode change in
        /// mid-animation continues smoothly. Because FillBehavior defaults to HoldEnd, the target
        /// heights stay held after the animation ends.
        /// </summary>
        private void MakeAnimation(double area, double mon, double cam)
        {
            Storyboard sb = new Storyboard();
            //アニメーションの描く時間
            Duration duration = new Duration(TimeSpan.FromMilliseconds(150));

            PropertyPath sizePropertyPath;

            //区域
            sizePropertyPath = new PropertyPath(HeightProperty);
            DoubleAnimation anm = new DoubleAnimation(area, duration);
            anm.SetValue(Storyboard.TargetPropertyProperty, sizePropertyPath);
            // The target names are strings and must match the x:Name values of the grids in the
            // XAML.
            anm.SetValue(Storyboard.TargetNameProperty, "grd_Area");
            sb.Children.Add(anm);

            //監視器
            anm = new DoubleAnimation(mon, duration);
            anm.SetValue(Storyboard.TargetPropertyProperty, sizePropertyPath);
            anm.SetValue(Storyboard.TargetNameProperty, "grd_mon");
            sb.Children.Add(anm);

            //摄像机
            anm = new DoubleAnimation(cam, duration);
            anm.SetValue(Storyboard.TargetPropertyProperty, sizePropertyPath);
            anm.SetValue(Storyboard.TargetNameProperty, "grd_cam");
            sb.Children.Add(anm);

            anm = null;

            // Starting the storyboard on this control resolves the target names within this
            // control's name scope.
            this.BeginStoryboard(sb);
            sizePropertyPath = null;
            sb.Children.Clear();
            sb = null;
        }
        #endregion userControlSize

        /// <summary>
        /// カメラ画面をクリックで押した画像を消去する
        /// </summary>
        public void ClearCamItemBorderVisible()
        {
            // Delegates to the camera panel to clear the highlighted camera item.
            m_CamPanel.clearCamItemVisibility();
        }

        /// <summary>
        /// Only the camera panel is disposed and its field is then nulled, so a second Dispose call
        /// does nothing. After Dispose, any member that uses m_CamPanel throws a
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (m_CamPanel != null)
            {
                m_CamPanel.Dispose();
                m_CamPanel = null;
            }
        }
        #endregion
    }
}
