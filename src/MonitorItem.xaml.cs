// ---------------------------------------------------------------------
// ファイル名	：MonitorItem.cs
// 概要			：モニター一覧の一行
// ---------------------------------------------------------------------
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ASM970.control.GUI.LPanel
{
	public partial class MonitorItem : UserControl
	{
		public event RoutedEventHandler        Clicked  ;
		public event MouseButtonEventHandler   DClicked ;

		public MonitorItem()
		{
			InitializeComponent();
		}

		public string ChnlID
		{
			get { return MonChnl.Text; }
			set { MonChnl.Text = value; }
		}

		public string LogicalID
		{
			get { return MonLogicalID.Text; }
			set { MonLogicalID.Text = value; }
		}

		public string Title
		{
			get { return MonTitle.Text; }
			set { MonTitle.Text = value; }
		}

		/// <summary>
		/// Shown as the item's tooltip.
		/// </summary>
		public string Model
		{
			get { return (string)ToolTip; }
			set { ToolTip = value; }
		}

		/// <summary>
		/// Set by the host while it holds the monitor locked: a double-click then releases it.
		/// </summary>
		public bool IsLocked { get; set; }

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			if (Clicked != null)
			{
				Clicked(this, e);
			}
		}

		private void Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (DClicked != null)
			{
				DClicked(this, e);
			}
		}
	}
}
