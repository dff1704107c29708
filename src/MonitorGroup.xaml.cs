// ---------------------------------------------------------------------
// ファイル名	：MonitorGroup.cs
// 概要			：モニターのグループ（タイトル行とモニター一覧）
// ---------------------------------------------------------------------
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ASM970.control.GUI.LPanel
{
	public partial class MonitorGroup : UserControl
	{
		public event RoutedEventHandler        onGroupClicked  ;
		public event MouseButtonEventHandler   onGroupDClicked ;
		public event RoutedEventHandler        onTitleClicked  ;

		/// <summary>
		/// Title and model of the item last selected in this group, read by the split-style popup.
		/// </summary>
		public string monitorTitle;
		public string strDevType;

		public MonitorGroup()
		{
			InitializeComponent();
		}

		public string TitleString
		{
			get { return MonGroupName.Text; }
			set { MonGroupName.Text = value; }
		}

		/// <summary>
		/// Adds a MonitorItem whose clicks are raised by this group with the item as sender.
		/// </summary>
		public void addItem(string chnl, string logicalID, string title, string model, Visibility chnlVisibility)
		{
			MonitorItem mi = new MonitorItem();
			mi.ChnlID = chnl;
			mi.LogicalID = logicalID;
			mi.Title = title;
			mi.Model = model;
			mi.MonChnl.Visibility = chnlVisibility;
			mi.Clicked += new RoutedEventHandler(mi_Clicked);
			mi.DClicked += new MouseButtonEventHandler(mi_DClicked);
			stkPanel.Children.Add(mi);
		}

		void mi_Clicked(object sender, RoutedEventArgs e)
		{
			if (onGroupClicked != null)
			{
				onGroupClicked(sender, e);
			}
		}

		void mi_DClicked(object sender, MouseButtonEventArgs e)
		{
			if (onGroupDClicked != null)
			{
				onGroupDClicked(sender, e);
			}
		}

		private void btnTitlePanel_Click(object sender, RoutedEventArgs e)
		{
			if (onTitleClicked != null)
			{
				onTitleClicked(this, e);
			}
		}
	}
}
