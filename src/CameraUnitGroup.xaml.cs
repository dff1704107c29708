/*
 * Builds and maintains a panel for one unit that lists camera groups, loose camera items and
 * recorder items built from DataTable rows. The caller fills the inner stkPanel through addGroup,
 * addItem or addRecorder, then calls Resize so the control's Height matches the children's
 * measured heights. Every child's click or toggle event is wired to a private handler that
 * re-raises it through this control's public events, and RemoveItem detaches those handlers before
 * removing each child. Button_Click swaps the toggle icon according to isOpened but never changes
 * isOpened itself.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

#endregion

namespace ASM970.control.GUI.LPanel
{
    public partial class CameraUnitGroup
    {
        private const String btn_open_img = "..\\Resources\\screen\\asm970_tree_open.png";
        private const String btn_close_img = "..\\Resources\\screen\\asm970_tree_close.png";
        /// <summary>
        /// Title given to the group built for CamGroupID -1, which has no name in the data.
        /// </summary>
        private const String STR_NO_GROUP_NAME = "---------";
        /// <summary>
        /// Caps the camera items created in one addItem call, and in each group of an addGroup
        /// call; rows past the cap are skipped.
        /// </summary>
        private const int MAX_CAM_NUM = 2048;
        /// <summary>
        /// Caps the recorder items created in one addRecorder call.
        /// </summary>
        private const int MAX_CAM_RECORDER_NUM = 64;
        /// <summary>
        /// The code here only sets this to true, in the constructor and in RemoveItem; it is
        /// public, so other code may change it.
        /// </summary>
        public bool isOpened;
        public string UnitName;

        /// <summary>
        /// Maps model-name substrings to device icon paths and is handed to each RecorderItem,
        /// which uses the first key found in its model name; Hashtable enumeration order is not the
        /// listed order, so a model matching two keys gets no fixed icon.
        /// </summary>
        private Hashtable hs_dvrImgPath = new Hashtable
        {
            {"HD3", "..\\Resources\\device\\HD300.png"},
            {"HD6", "..\\Resources\\device\\HD716.png"},
            {"ND2", "..\\Resources\\device\\ND200.png"},
            {"ND3", "..\\Resources\\device\\ND300.png"},
            {"ND4", "..\\Resources\\device\\ND400.png"},
            {"RT4", "..\\Resources\\device\\RT416.png"},
            {"HD7", "..\\Resources\\device\\HD716.png"},
            {"NV2", "..\\Resources\\device\\NV200.png"},
            {"ASR5", "..\\Resources\\device\\ASR500.png"},
            {"NV3", "..\\Resources\\device\\NV200.png"}
        };

        public CameraUnitGroup()
        {
            InitializeComponent();
            isOpened = true;
        }
        
        /// <summary>
        /// Reads and writes the title text block directly, with no backing field.
        /// </summary>
        public string GroupName
        {
            get { return CamGroupName.Text; }
            set { CamGroupName.Text = value; }
        }
    
        public Int16 UnitID { get; set; }

        #region [Item Click]
        public event RoutedEventHandler onCamItemClicked;
        public event RoutedEventHandler onRecItemClicked;
        public event RoutedEventHandler onTitleClicked;
        public event RoutedEventHandler onToggleClicked;
        #endregion

        /// <summary>
        /// For each ID in list order, creates a CameraGroup, adds it to stkPanel, then filters the
        /// table's default view to that ID and fills the group with its rows. Example: IDs [-1, 3],
        /// where group 3 is named " Lobby ", produce titles "---------" and "3_Lobby".
        /// </summary>
        internal void addGroup(List<int> CamGroupIDList, DataTable CameraDataTable, string iPROSetup)
        {
            // DefaultView is the table's shared view, so the RowFilter set below changes it for
            // every user of the table until it is cleared.
            var dv = CameraDataTable.DefaultView;
            foreach (var icam_grp_id in CamGroupIDList)
            {
                var cam_grp = new CameraGroup();
                cam_grp.onToggleClicked += cam_grp_onToggleClicked;
                // ID -1 gets the placeholder title instead of a name read from the rows.
                if (icam_grp_id == -1)
                {
                    cam_grp.GroupName = STR_NO_GROUP_NAME;
                    stkPanel.Children.Add(cam_grp);

                    dv.RowFilter = "CamGroupID = " + icam_grp_id;
                    int iindex = 0;
                    for (int i = 0; i < dv.Count; i++)
                    {

                        // iindex counts with i and restarts for each group, so each group holds at
                        // most MAX_CAM_NUM items.
                        if (iindex >= MAX_CAM_NUM)
                            break;

                        var cam_itm = new CameraItem();

                        cam_itm.SetupItem(dv[i].Row, (int)CamTitleType.UnitLogical, iPROSetup);
                        cam_itm.Clicked += lCam_Clicked;
                        cam_grp.stkPanel.Children.Add(cam_itm);
                        // The toggle button is made visible only once the group has at least one
                        // item; an empty group keeps whatever visibility the markup gives it.
                        cam_grp.togBut.Visibility = Visibility.Visible;
                        cam_itm = null;

                        iindex++;
                    }
                    cam_grp = null;
                }
                else
                {
                    dv.RowFilter = "CamGroupID = " + icam_grp_id;
                    // The title comes from the first matching row's CamGroupName; the as cast
                    // yields null for DBNull or a non-string value, which leads to the ID-only
                    // title.
                    var grp_namecell = dv[0]["CamGroupName"] as string;
                    if (!string.IsNullOrEmpty(grp_namecell))
                    {
                        // Example: ID 5 with name " Gate " gives "5_Gate".
                        cam_grp.GroupName = icam_grp_id + "_" + grp_namecell.Trim();
                    }
                    else
                    {
                        cam_grp.GroupName = icam_grp_id.ToString();
                    }
                    stkPanel.Children.Add(cam_grp);

                    int iindex = 0;
                    for (int i = 0; i < dv.Count; i++)
                    {
                        if (iindex >= MAX_CAM_NUM)
                            break;

                        var cam_itm = new CameraItem();
                        
                        cam_itm.SetupItem(dv[i].Row, (int)CamTitleType.UnitLogical, iPROSetup);
                        cam_itm.Clicked += lCam_Clicked;
                        cam_grp.stkPanel.Children.Add(cam_itm);
                        cam_grp.togBut.Visibility = Visibility.Visible;
                        cam_itm = null;

                        iindex++;
                    }
                    cam_grp = null;
                }
                // Clearing the filter before the next group leaves the shared default view
                // unfiltered afterwards.
                dv.RowFilter = null;
            }
            dv = null;
        }

        /// <summary>
        /// Relays a group's toggle with the CameraGroup as sender; Button_Click raises the same
        /// event with this control as sender.
        /// </summary>
        private void cam_grp_onToggleClicked(object sender, RoutedEventArgs e)
        {
            if (onToggleClicked != null)
            {
                onToggleClicked(sender, e);
            }
        }

        /// <summary>
        /// Adds each row as a CameraItem straight into stkPanel, outside any group, stopping after
        /// MAX_CAM_NUM items.
        /// </summary>
        internal void addItem(DataTable cameraDataTable, string iPROSetup)
        {
            int iindex = 0;
            foreach (DataRow dtrow in cameraDataTable.Rows)
            {
                if (iindex >= MAX_CAM_NUM)
                    break;

                var cam_itm = new CameraItem();

                cam_itm.SetupItem(dtrow, (int)CamTitleType.UnitLogical, iPROSetup);
                cam_itm.Clicked += lCam_Clicked;
                stkPanel.Children.Add(cam_itm);
                cam_itm = null;

                iindex++;
            }
        }

        /// <summary>
        /// Re-raises with the CameraItem as sender, so subscribers can tell which camera was
        /// clicked.
        /// </summary>
        private void lCam_Clicked(object sender, RoutedEventArgs e)
        {
            if (onCamItemClicked != null)
            {
                onCamItemClicked(sender, e);
            }
        }

        /// <summary>
        /// Adds each row as a RecorderItem using the LogicalID-based title format, stopping after
        /// MAX_CAM_RECORDER_NUM items.
        /// </summary>
        internal void addRecorder(DataTable RecorderDataTable, string iPROSetup)
        {
            int iindex = 0;
            foreach (DataRow dtrow in RecorderDataTable.Rows)
            {
                if (iindex >= MAX_CAM_RECORDER_NUM)
                    break;

                var rec = new RecorderItem();
                rec.onItemClicked += rec_grp_onItemClicked;
                rec.SetupItem(dtrow, (int)RecTitleType.OnlyLogical, iPROSetup, hs_dvrImgPath);
                stkPanel.Children.Add(rec);

                rec = null;

                iindex++;
            }
        }

        private void rec_grp_onItemClicked(object sender, RoutedEventArgs e)
        {
            if (onRecItemClicked != null)
            {
                onRecItemClicked(sender, e);
            }
        }

        /// <summary>
        /// Always takes child 0 until the panel is empty, first unsubscribing the handler that was
        /// attached when the child was created, so a removed child no longer calls back into this
        /// control.
        /// </summary>
        internal void RemoveItem()
        {
            while (stkPanel.Children.Count > 0)
            {
                if (stkPanel.Children[0] is CameraGroup)
                {
                    var cam_grp = stkPanel.Children[0] as CameraGroup;
                    cam_grp.onToggleClicked -= cam_grp_onToggleClicked;

                    // addGroup only places CameraItem objects inside a group's panel, and this
                    // cast relies on that.
                    foreach (var cell in cam_grp.stkPanel.Children)
                    {
                        (cell as CameraItem).Clicked -= lCam_Clicked;
                    }
                }
                else if (stkPanel.Children[0] is RecorderItem)
                {
                    (stkPanel.Children[0] as RecorderItem).onItemClicked -= rec_grp_onItemClicked;
                }
                else if (stkPanel.Children[0] is CameraItem)
                {
                    (stkPanel.Children[0] as CameraItem).Clicked -= lCam_Clicked;
                }
                stkPanel.Children.RemoveAt(0);
            }

            // After clearing, shows the close icon and sets isOpened back to true if it was false.
            if (!isOpened)
            {
                btn_img.BeginInit();
                btn_img.Source = new BitmapImage(new Uri(btn_close_img, UriKind.RelativeOrAbsolute));
                btn_img.EndInit();
                isOpened = !isOpened;
            }
        }

        /// <summary>
        /// UpdateLayout runs first so that ActualHeight reflects children just added or removed.
        /// Height is 25 plus the children's heights; for example, groups of 100 and 40 give 165.
        /// </summary>
        internal void Resize()
        {
            this.UpdateLayout();
            
            double bheight = 25;
            for (int i = 0; i < stkPanel.Children.Count; i++)
            {
                if (stkPanel.Children[i] is CameraGroup)
                {
                    bheight += (stkPanel.Children[i] as CameraGroup).ActualHeight;
                }
                else if (stkPanel.Children[i] is CameraItem)
                {
                    bheight += (stkPanel.Children[i] as CameraItem).ActualHeight;
                }
                else if (stkPanel.Children[i] is RecorderItem)
                {
                    bheight += (stkPanel.Children[i] as RecorderItem).ActualHeight;
                }
            }
            Height = bheight;
        }
        
        #region [TitleClickEvent]
        private void btnTitlePanel_Click(object sender, RoutedEventArgs e)
        {
            if (onTitleClicked != null)
            {
                // Passes this control rather than the clicked button as the sender.
                onTitleClicked(this, e);
            }
        }
        #endregion
        
        /// <summary>
        /// The isOpened value at the moment of the click picks the icon: true gives the open image,
        /// false gives the close image. The toggle is then forwarded with this control as sender.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (isOpened)
            {
                btn_img.BeginInit();
                btn_img.Source = new BitmapImage(new Uri(btn_open_img, UriKind.RelativeOrAbsolute));
                btn_img.EndInit();
            }
            else
            {
                btn_img.BeginInit();
                btn_img.Source = new BitmapImage(new Uri(btn_close_img, UriKind.RelativeOrAbsolute));
                btn_img.EndInit();
            }

            if (onToggleClicked != null)
            {
                onToggleClicked(this, e);
            }
        }
    }
}
