/*
 * One clickable row of the area list. It holds the numeric AreaID and shows AreaTitle, and it
 * passes clicks on its title button on to whoever subscribes to onItemClicked.
 */
#region

using System;
using System.Windows;

#endregion

namespace ASM970.control.GUI.LPanel
{
    /// <summary>
    /// One area of the area list.
    /// </summary>
    public partial class AreaItem
    {
        /// <summary>
        /// 選択時に送出するデリゲートイベント
        /// </summary>
        public event RoutedEventHandler onItemClicked;

        public AreaItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Filled by AreaPanel from the Area element's AreaID attribute. AreaPanel sorts and looks
        /// up items by this value.
        /// </summary>
        public Int16 AreaID { get; set; }

        public string AreaTitle
        {
            get { return AreaName.Text; }
            set { AreaName.Text = value; }
        }

        /// <summary>
        /// Passes the item itself as sender, not the button, so handlers can cast sender to
        /// AreaItem.
        /// </summary>
        private void btnTitlePanel_Click(object sender, RoutedEventArgs e)
        {
            if (onItemClicked != null)
            {
                onItemClicked(this, e);
            }
        }
    }
}
