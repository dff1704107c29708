#region

using System;
using System.Windows;
using System.Windows.Media.Imaging;

#endregion

namespace ASM970.control.GUI.LPanel
{
    /// <summary>
    /// A camera group: a header with its open/close button, then the group's CameraItems.
    /// </summary>
    public partial class CameraGroup
    {
        private const String btn_open_img = "..\\Resources\\screen\\asm970_tree_open.png";
        private const String btn_close_img = "..\\Resources\\screen\\asm970_tree_close.png";
        public bool isOpened;

        public event RoutedEventHandler onToggleClicked;

        public CameraGroup()
        {
            InitializeComponent();
            // Starts true to match the tree_close image set in XAML, as CameraUnitGroup does.
            isOpened = true;
        }

        public string GroupName
        {
            get { return CamGroupName.Text; }
            set { CamGroupName.Text = value; }
        }

        /// <summary>
        /// Picks the image from isOpened; the handler of onToggleClicked changes isOpened.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            btn_img.BeginInit();
            btn_img.Source = new BitmapImage(new Uri(isOpened ? btn_open_img : btn_close_img, UriKind.RelativeOrAbsolute));
            btn_img.EndInit();

            if (onToggleClicked != null)
            {
                onToggleClicked(this, e);
            }
        }
    }
}
