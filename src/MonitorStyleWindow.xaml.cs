/*
 * A popup that lets the user pick a screen-split layout for the device chosen through
 * SelectMonitorID. SelectMonitorID should be called before the window loads, because the grow
 * animation reads DeviceID for its target size. On load MainGrid grows from zero, and only after
 * that are the device's buttons shown. Pressing a layout button stores the choice in BtnName,
 * MonitorNumber and MonitorStyle, raises onMonitoDivided and starts closing. Every close path
 * hides the buttons, shrinks MainGrid back to zero, raises onCloseWindow and then closes the
 * window.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ASM970.Lib.WriteLog;
using ASM970.Lib.Common;

namespace ASM970.control.GUI.LPanel
{
    /// <summary>
    /// MonitorStyleWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorStyleWindow : Window
    {
        #region 变量定义

        /// <summary>
        /// These are the full sizes the grow animation ends at and the shrink animation starts
        /// from; the GXD pair applies when DeviceID is GXD, and the ASM970 pair applies for any
        /// other value.
        /// </summary>
        private const double ASM970_HEIGHT = 420; // ASM970窗体最终高
        private const double GXD_HEIGHT = 250; // GXD窗体最终高
        private const double ASM970_WIDTH = 640; // ASM970窗体最终宽
        private const double GXD_WIDTH = 550; // GXD窗体最终宽
        private int animationTime = 150; // 动画效果运行时间

        /// <summary>
        /// Each set is shown or hidden as a group by BtnVisibleChange: the ASM set is button1 to
        /// button25, the GXD set is button26 to button28.
        /// </summary>
        private Button[] BtnASMArray; // ASM970按键数组
        private Button[] BtnGXDArray; // GXD按键数组

        /// <summary>
        /// Both tables map a button's Name to a zero-based short index in constructor array order;
        /// the single-screen table covers button1 to button16, and the four-screen table covers
        /// button17 to button20.
        /// </summary>
        private Hashtable monNumListASM_1; //ASM上的单屏显示列表
        private Hashtable monNumListASM_4; //ASM上的4屏显示列表

        /// <summary>
        /// The constructor subscribes MonitorStyleWindow_MyHide to this event, and
        /// closeMonitorStyleWindow also calls that handler directly.
        /// </summary>
        public event EventHandler MyHide;
        public event RoutedEventHandler onMonitoDivided;
        public event EventHandler onCloseWindow;
        /// <summary>
        /// The input handlers, window_Loaded and SelectMonitorID send a DEBUG line here naming
        /// themselves; nothing is sent when no listener is attached.
        /// </summary>
        public event EventHandler<RecvArg> onNotifyLogMessage;

        /// <summary>
        /// Set by SelectMonitorID and read by the click handler, both animations and s2_Completed
        /// to decide which sizes and which button set apply.
        /// </summary>
        private MonDevice DeviceID;
        private string btnName;
        /// <summary>
        /// Set once the close has started, so that a later Escape or loss of activation does not
        /// run the close again.
        /// </summary>
        private bool isClosing = false;
        /// <summary>
        /// 已选择按键的名称
        /// </summary>
        public string BtnName
        {
            get { return btnName; }
            set { btnName = value; }
        }

        /// <summary>
        /// 已选择的按键式样
        /// </summary>
        public short MonitorStyle { get; set; }

        /// <summary>
        /// 已选择的按键数量
        /// </summary>
        public short MonitorNumber { get; set; }

        /// <summary>
        /// 显示在主界面上的文字显示区域
        /// </summary>
        public String TextLable
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        #endregion

        #region [Constructor]

        /// <summary>
        /// 构造方法
        /// </summary>
        public MonitorStyleWindow()
        {
            this.InitializeComponent();

            // 注册点击返回按键事件
            this.MyHide += new EventHandler(MonitorStyleWindow_MyHide);

            // 动画初始化（关闭窗口时使用）
            this.Width = 0;
            // The window starts at zero size; once window_Loaded turns SizeToContent on, the
            // window takes its size from its content.
            this.Height = 0;

            this.Focus();

            // ASM970监视器式样图按键列表
            Button[] BtnASMArray_1 ={ 
                                     button1, button2, button3, button4,
                                     button5, button6, button7, button8,
                                     button9, button10, button11, button12,
                                     button13, button14, button15, button16,
                                     button17, button18, button19, button20,
                                     button21, button22, button23, button24,
                                     button25
                                 };
            Button[] BtnGXDArray_1 ={  
                                     button26, button27, button28
                                 };
            Button[] BtnASMArray_1_hash ={ 
                                     button1, button2, button3, button4,
                                     button5, button6, button7, button8,
                                     button9, button10, button11, button12,
                                     button13, button14, button15, button16
                                 };
            # region [HashTable初始化]
            //ASM970单屏显示对应的按键编号
            monNumListASM_1 = new Hashtable();
            // Indexes follow array order, so button1 gets 0 and button16 gets 15. The values are
            // stored as boxed shorts, which is why the click handler can read them back with an
            // (Int16) cast.
            short count = 0;
            foreach (var btn in BtnASMArray_1_hash)
            {
                monNumListASM_1.Add(btn.Name, count);
                count++;
            }

            //ASM970的4屏显示对应的按键编号
            Button[] BtnASMArray_4_hash ={  
                                     button17, button18, button19, button20
                                 };
            monNumListASM_4 = new Hashtable();
            // The counter is reset so the four-screen table also starts at 0: button17 gets 0 and
            // button20 gets 3.
            count = 0;
            foreach (var btn in BtnASMArray_4_hash)
            {
                monNumListASM_4.Add(btn.Name, count);
                count++;
            }
            #endregion

            //ASM970 - 画面显示窗末端元素数组
            BtnASMArray = BtnASMArray_1;

            //GXD - 画面显示窗末端元素数组
            BtnGXDArray = BtnGXDArray_1;

            //初始化前件控件为隐藏状态
            BtnVisibleChange(MonDevice.ASM, Visibility.Hidden);
            // Both sets start hidden whatever the device; s2_Completed shows the chosen set once
            // the grow animation ends.
            BtnVisibleChange(MonDevice.GXD, Visibility.Hidden);
        }

        #endregion

        #region [event]

        /// <summary>
        /// 响应ASM970监视器式样图按键事件
        /// </summary>
        private void onMonitorDivButtonClicked(object sender, RoutedEventArgs e)
        {
            if (onNotifyLogMessage != null)
            {
                onNotifyLogMessage(this, (new RecvArg("[CALL][MonitorStyleWindow] onMonitorDivButtonClicked", LogLevel.DEBUG)));
            }

            Button box = sender as Button;
            if (box != null)
            {
                BtnName = box.Name;

                //ASM970监视器切分状态
                MonitorNumber = Int16.Parse(box.Uid);
                MonitorStyle = 0;

                if (DeviceID == MonDevice.ASM)
                {
                    // Example: button3 with Uid 1 gives MonitorNumber 1 and MonitorStyle 2, and
                    // button18 with Uid 4 gives style 1. Any other count, or a GXD device, keeps
                    // style 0.
                    switch (MonitorNumber)
                    {
                        //单屏显示
                        case 1:
                            MonitorStyle = (Int16)monNumListASM_1[BtnName];
                            break;
                        //四屏显示
                        case 4:
                            MonitorStyle = (Int16)monNumListASM_4[BtnName];
                            break;
                    }
                }
                // 画面显示分割切换事件发送
                if (onMonitoDivided != null)
                {
                    // The event is raised after BtnName, MonitorNumber and MonitorStyle are set,
                    // so subscribers can read the new choice from those properties. Closing
                    // follows right after.
                    this.onMonitoDivided(this, e);
                }

                // 按键事件发送后，关闭画面
                closeMonitorStyleWindow(sender, e);
            }
        }

        /// <summary>
        /// 响应 - 关闭按键
        /// </summary>
        private void onBtnClose_Click(object sender, RoutedEventArgs e)
        {
            if (onNotifyLogMessage != null)
            {
                onNotifyLogMessage(this, (new RecvArg("[CALL][MonitorStyleWindow] onBtnClose_Click", LogLevel.DEBUG)));
            }

            //按键元素消失后，关闭画面
            closeMonitorStyleWindow(sender, e);
        }

        /// <summary>
        /// ESC按键响应
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (onNotifyLogMessage != null)
            {
                onNotifyLogMessage(this, (new RecvArg("[CALL][MonitorStyleWindow] Window_KeyDown", LogLevel.DEBUG)));
            }

            // Other keys are only logged and leave the window open.
            if (e.Key == Key.Escape)
            {
                //按键元素消失后，关闭画面
                this.closeMonitorStyleWindow(sender, e);
            }
        }

        /// <summary>
        /// 外部窗口获得激活背景显示时响应
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (onNotifyLogMessage != null)
            {
                onNotifyLogMessage(this, (new RecvArg("[CALL][MonitorStyleWindow] Window_Deactivated", LogLevel.DEBUG)));
            }
            // Losing activation, for example when another window is clicked, closes the popup the
            // same way the close button does.
            closeMonitorStyleWindow(sender, e);
        }

        /// <summary>
        /// 用于区分GXD与ASM970
        /// </summary>
        public void SelectMonitorID(MonDevice ID)
        {
            if (onNotifyLogMessage != null)
            {
                onNotifyLogMessage(this, (new RecvArg("[CALL][MonitorStyleWindow] SelectMonitorID", LogLevel.DEBUG)));
            }

            // The device is only stored here and nothing is redrawn, so it must be set before
            // window_Loaded uses it for the size and button set.
            DeviceID = ID;
        }


        /// <summary>
        /// 顯示/隱藏MonitorStyleWindow時響應
        /// </summary>
        private void MonitorStyleWindow_MyHide(object sender, EventArgs e)
        {
            // Shrinks MainGrid from the device's full size to zero over animationTime milliseconds
            // (150 by default); s1_Completed then closes the window.
            Storyboard s1 = new Storyboard();
            s1.Completed += new EventHandler(s1_Completed);

            Duration duration = new Duration(TimeSpan.FromMilliseconds(animationTime));

            double fullHeight = 0;
            double fullWidth = 0;

            if (this.DeviceID == MonDevice.GXD)
            {
                fullHeight = GXD_HEIGHT;
                fullWidth = GXD_WIDTH;
            }
            else
            {
                fullHeight = ASM970_HEIGHT;
                fullWidth = ASM970_WIDTH;
            }

            // The From value is the fixed full size, not MainGrid's current size.
            DoubleAnimation doubleanimation = new DoubleAnimation(fullHeight, 0, duration);
            Storyboard.SetTargetProperty(doubleanimation, new PropertyPath(Window.HeightProperty));
            Storyboard.SetTarget(doubleanimation, this.MainGrid);
            s1.Children.Add(doubleanimation);

            DoubleAnimation doubleanimation2 = new DoubleAnimation(fullWidth, 0, duration);
            Storyboard.SetTargetProperty(doubleanimation2, new PropertyPath(Window.WidthProperty));
            Storyboard.SetTarget(doubleanimation2, this.MainGrid);
            s1.Children.Add(doubleanimation2);

            e = null;
            doubleanimation = null;
            doubleanimation2 = null;

            this.BeginStoryboard(s1);
            s1.Children.Clear();
            s1 = null;
        }

        /// <summary>
        /// Window被加载时实行的一些操作
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            if (onNotifyLogMessage != null)
            {
                onNotifyLogMessage(this, (new RecvArg("[CALL][MonitorStyleWindow] window_Loaded", LogLevel.DEBUG)));
            }

            //MonitorStyleWindow 按显示的内容自动调整大小
            this.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;

            // This mirrors the shrink: it grows MainGrid from zero to the full size, and
            // s2_Completed then reveals the buttons.
            Storyboard s1 = new Storyboard();
            s1.Completed += new EventHandler(s2_Completed);

            Duration duration = new Duration(TimeSpan.FromMilliseconds(animationTime));

            double fullHeight = 0;
            double fullWidth = 0;

            if (this.DeviceID == MonDevice.GXD)
            {
                fullHeight = GXD_HEIGHT;
                fullWidth = GXD_WIDTH;
            }
            else
            {
                fullHeight = ASM970_HEIGHT;
                fullWidth = ASM970_WIDTH;
            }

            DoubleAnimation doubleanimation = new DoubleAnimation(0, fullHeight, duration);
            Storyboard.SetTargetProperty(doubleanimation, new PropertyPath(Window.HeightProperty));
            Storyboard.SetTarget(doubleanimation, this.MainGrid);
            s1.Children.Add(doubleanimation);

            DoubleAnimation doubleanimation2 = new DoubleAnimation(0, fullWidth, duration);
            Storyboard.SetTargetProperty(doubleanimation2, new PropertyPath(Window.WidthProperty));
            Storyboard.SetTarget(doubleanimation2, this.MainGrid);
            s1.Children.Add(doubleanimation2);

            doubleanimation2 = null;
            doubleanimation = null;

            this.BeginStoryboard(s1);
            s1.Children.Clear();
            s1 = null;
        }

        /// <summary>
        /// 收起动画结束后通知并关闭窗口
        /// </summary>
        private void s1_Completed(object sender, EventArgs e)
        {
            // Listeners receive onCloseWindow while the window is still open, before Close runs.
            if (onCloseWindow != null)
            {
                onCloseWindow(this, e);
            }
            this.Close();
        }

        /// <summary>
        /// 展开动画结束后显示按键
        /// </summary>
        private void s2_Completed(object sender, EventArgs e)
        {
            //画面切分箭头显示控制
            BtnVisibleChange(DeviceID, Visibility.Visible);
        }

        /// <summary>
        /// Sets the visibility of the whole button set for id; any id other than ASM or GXD changes
        /// nothing.
        /// </summary>
        private void BtnVisibleChange(MonDevice id, Visibility visible)
        {
            if (id == MonDevice.ASM)
            {
                foreach (var item in BtnASMArray)
                {
                    item.Visibility = visible;
                }
            }
            else if (id == MonDevice.GXD)
            {
                foreach (var item in BtnGXDArray)
                {
                    item.Visibility = visible;
                }
            }
        }

        /// <summary>
        /// 关闭MonitorStyleWindow
        /// </summary>
        private void closeMonitorStyleWindow(object sender, EventArgs e)
        {
            // The close button, Escape, deactivation and a layout choice all close through this
            // method.
            if (isClosing)
            {
                return;
            }
            isClosing = true;
            //按键元素消失后，关闭画面
            BtnVisibleChange(MonDevice.ASM, Visibility.Hidden);
            BtnVisibleChange(MonDevice.GXD, Visibility.Hidden);

            // The buttons and btnClose vanish at once, before the shrink animation starts.
            btnClose.Visibility = Visibility.Hidden;
            // The handler is called directly rather than through the MyHide event; it ignores the
            // args passed to it.
            this.MonitorStyleWindow_MyHide(this, e);
        }

        #endregion

        #region [GetDeviceType]

        /// <summary>
        /// Returns the device most recently passed to SelectMonitorID.
        /// </summary>
        public MonDevice GetDeviceType()
        {
            return DeviceID;
        }
        #endregion
    }
}
