// ---------------------------------------------------------------------
// ファイル名	：MonitorPanel.cs
// 概要			：モニター一覧を表示するパネル
// ---------------------------------------------------------------------
using ASM970.Lib.Common;
using ASM970.Lib.WriteLog;
using ASM970.Lib.XML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;

namespace ASM970.control.GUI.LPanel
{
	public partial class MonitorPanel : UserControl
	{
		/// <summary>
		/// Events re-raised from the child groups and from MonitorStyleWindow: item clicks,
		/// double-clicks on unlocked items, double-clicks on locked items (raised as a release),
		/// the window's divide request, XML analysis failures and DEBUG1/ERROR trace messages. Each
		/// is raised only when it has subscribers. Analysis failures are sent with a null sender.
		/// </summary>
		public event RoutedEventHandler        onClickMonitorItem   ;
		public event MouseButtonEventHandler   onDClickMonitorItem  ;
		public event EventHandler              onReleaseEvent       ;
		public event EventHandler              onSeparateEvent      ;
		public event EventHandler<XmlAnalyzeArgs>  onXmlAnalzeException ;
		public event EventHandler<RecvArg> onNotifyLogMessage ;

		/// <summary>
		/// Relative image shown on groups whose title opens MonitorStyleWindow. grp_onTitleClicked
		/// acts only while that image area is visible.
		/// </summary>
		private const string img_path = @"..\Resources\screen\asm970_monitorsplit.png";

		public MonitorPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Must be set before setXML. setXML reads the control information and the monitor
		/// structure list for XML_INFO.UnitID from it.
		/// </summary>
		public XMLServerInfo XML_INFO { get; set; } // Server情報

		/// <summary>
		/// OWN_MONITOR is tested as a substring of a group's device type in grp_onTitleClicked, and
		/// isHomeMonitor uses it only in message text. GXD_MONITOR marks models whose groups also
		/// count toward MAX_GXD_MONITOR_NUM.
		/// </summary>
		private const string OWN_MONITOR = "ASM970";
		private const string GXD_MONITOR = "GXD";

		/// <summary>
		/// Limits on monitors placed in non-home groups. Each limit is checked before a whole group
		/// is added, so a group admitted under the limit goes in complete. For example, with 510
		/// counted a five-monitor group is still added and the count becomes 515, after which no
		/// further group of that kind is added.
		/// </summary>
		private const int MAX_MONITOR_NUM = 512;
		private const int MAX_GXD_MONITOR_NUM = 100;

		/// <summary>
		/// Logical ID of the item whose frame border setMonItemBorderVisibility currently shows;
		/// null means none. setXML clears it when it empties the panel.
		/// </summary>
		private string c_MonitorID = null;
		/// <summary>
		/// W_MonGrp_H holds one home group per controller, indexed by controller number minus one,
		/// and setXML sizes it max(CCNumber, 1). W_MonGrp_O receives, in display order, the
		/// non-home groups built by analyzeXml.
		/// </summary>
		private MonitorGroup[] W_MonGrp_H;
		private MonitorGroup[] W_MonGrp_O;

		/// <summary>
		/// Maps "&lt;Chnl&gt;_&lt;controller number&gt;" to a home monitor's logical ID, for
		/// example "2_1"; SearchHomeMonitorId reads it. A later entry with the same key replaces
		/// the earlier one.
		/// </summary>
		private Dictionary<string, short> HomeMonitorID;

		/// <summary>
		/// Number of controllers. Zero is treated as one when the home groups are sized and built.
		/// SearchHomeMonitorChannel loops over CCNumber as it is, so it finds nothing when the
		/// value is zero.
		/// </summary>
		public int CCNumber = 0;

       //  <summary>
       // 引数にセットされた各情報を元にXML情報を取得し、
       // モニター一覧を表示する
       // </summary>
		public long setXML(short area_number, int iMonitorTreeType)
		{
			// Rebuilds the panel in two phases. It first builds home groups from the control
			// information, then builds monitor groups from the monitor structure list. The second
			// phase compares each title's first monitor against the home groups, so this order is
			// required. Tree type 0 shows HOME_MONITOR_n groups followed by other groups, and type
			// 1 puts every monitor into one MonitorStyle group. Returns -1 when either fetch fails
			// and 0 otherwise; analysis errors go to onXmlAnalzeException, not to the return
			// value.
			if (onNotifyLogMessage != null)
			{
				onNotifyLogMessage.Invoke(this, new RecvArg("[CALL][MonitorPanel] setXML", LogLevel.DEBUG1));
			}
			// Removing the old groups first lets setXML be called again, for example for another
			// area. c_MonitorID is cleared because the bordered item is gone.
			int c = ItemList.Children.Count;
			if (c != 0)
			{
				c_MonitorID = null;
				ItemList.Children.RemoveRange(0, c);
			}
			ResultDat rd = XML_INFO.getServerInfomation; 		 // CtrlInfo取得
			// On this failure nothing is added, and W_MonGrp_H and HomeMonitorID keep their
			// earlier contents.
			if (rd.ErrorCode == -1) 					 // XMLDataの取得にエラーが出た時
			{
				if (onNotifyLogMessage != null)
				{
					onNotifyLogMessage.Invoke(this, new RecvArg("[ERROR][MonitorPanel] The error occurred by acquiring the XML data.", LogLevel.ERROR));
				}
				return -1L;
			}

			string c_xmlDoc = rd.XmlData;

			// If "CCNumber" is 0, 1 is used.
			int monNum = 0;
			if (0 == CCNumber)
			{
				monNum = 1;
			}
			else
			{
				monNum = CCNumber;
			}

			// Allocated before any analysis because analyzeXMLFromFourCtrlInfo stores into it by
			// controller index and the second phase reads it by the same index.
			this.W_MonGrp_H = new MonitorGroup[monNum];

			// Any other tree type builds no groups here and none in the second phase, which leaves
			// the panel empty.
			if (iMonitorTreeType == 0)
			{
				analyzeXMLFromFourCtrlInfo(c_xmlDoc, area_number, "HOME_MONITOR_");
			}
			else if (iMonitorTreeType == 1)
			{
				analyzeXMLFromFourCtrlInfo(c_xmlDoc, area_number, "MonitorStyle");
			}

			c_xmlDoc = null;

			// If this second fetch fails, the home groups already added stay on the panel and -1
			// is returned.
			rd = XML_INFO.getStructureList((int)eDATE_KIND.MONITOR, 0, XML_INFO.UnitID); 	// Monitor情報取得
			if (rd.ErrorCode == -1) 					 // XMLDataの取得にエラーが出た時
			{
				if (onNotifyLogMessage != null)
				{
					onNotifyLogMessage.Invoke(this, new RecvArg("[ERROR][MonitorPanel] The error occurred by acquiring the XML data.", LogLevel.ERROR));
				}
				return -1L;
			}

			c_xmlDoc = rd.XmlData;

			// Titles are the distinct DevId values of all Monitor elements, with no area filter.
			// Each group query later filters by area, so a title with no monitor in this area
			// yields no group.
			string[] title_ar = getTitleData(c_xmlDoc, area_number); // Title一覧取得

			string[] title_ar_n = sortTitle(title_ar);
			if (iMonitorTreeType == 0)
			{
				// At most one other group is stored per title, so the title count bounds the size
				// W_MonGrp_O needs.
				W_MonGrp_O = new MonitorGroup[title_ar.Length];
				analyzeXml(title_ar_n, c_xmlDoc, area_number);
			}
			else if (iMonitorTreeType == 1)
			{
				analyzeXml_IDsort(title_ar_n, c_xmlDoc, area_number);
			}
			c_xmlDoc = null;
			title_ar = null;
			title_ar_n = null;

			return 0;
		}

		private void analyzeXMLFromCtrlInfo(string c_xmldoc, short area_number, string strGroupTitle)
		{
			if (onNotifyLogMessage != null)
			{
				onNotifyLogMessage.Invoke(this, new RecvArg("[CALL][MonitorPanel] analyzeXMLFromCtrlInfo", LogLevel.DEBUG1));
			}
			// Single-controller form of analyzeXMLFromFourCtrlInfo: every ClientMon in the area
			// goes into one group at index 0, and every key ends in "_1". HomeMonitorID is started
			// anew.
			this.HomeMonitorID = new Dictionary<string, short>();

			// XmlDataをXDocumentオブジェクトに変換
			XElement xelm = XElement.Parse(c_xmldoc);

			// mg0 is the group placed on the panel, with click handlers, image and title. mg holds
			// the sorted items and is kept only in W_MonGrp_H, where the monitor analysis compares
			// its first item with each title's first monitor.
			MonitorGroup mg0 = new MonitorGroup();		 		// ホーム・モニター・グループ　タイトルクリック時利用
			MonitorGroup mg = new MonitorGroup();		 		// モニター・グループ

			mg0.onGroupClicked += new RoutedEventHandler(grp_GroupClicked);
			mg0.onGroupDClicked += new MouseButtonEventHandler(grp_GroupDClicked);

			mg0.onTitleClicked += new RoutedEventHandler(grp_onTitleClicked);

			mg0.imgarea.BeginInit();
			mg0.imgarea.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(img_path, UriKind.RelativeOrAbsolute));
			mg0.imgarea.EndInit();
			mg0.TitleString = strGroupTitle;

			// 解析
			try
			{
				// 指定したエリアのみを抽出
				var query =
					from n in xelm.Descendants("ClientMon")
					where Int16.Parse(n.Parent.Attribute("AreaID").Value) == area_number
					select n;

				// ホームモニタの情報の配列
				ControllerItemInfo[] ci_ar = new ControllerItemInfo[query.Count()];

				// The query is evaluated lazily, so an unparsable AreaID throws at Count or during
				// the loop. The outer catch handles it, and no group is added.
				int count = 0;
				foreach (XElement xge_n in query)
				{
					try
					{
						string monNumVal = (string)xge_n.Attribute("Chnl");
						ci_ar[count] = new ControllerItemInfo();
						ci_ar[count].C_LogicalID = ((int)xge_n.Attribute("LogicalID")).ToString("D4");
						// ClientMon Chnl is counted from zero and is shown one-based with two
						// digits, so Chnl "0" becomes "01". LogicalID 7 becomes "0007".
						ci_ar[count].C_Chnl = (Int32.Parse(monNumVal) + 1).ToString("00");
						ci_ar[count].C_Model = (string)xge_n.Attribute("Model");
						count++;

						// The key keeps the raw Chnl, so Chnl "2" gives "2_1".
						this.HomeMonitorID[(string)xge_n.Attribute("Chnl") + "_1"] = (short)(int)xge_n.Attribute("LogicalID");
					}
					catch
					{
						if (onXmlAnalzeException != null)
						{
							string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
							onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
						}
					}
				}//全体ForEach文
				// Keeps only the first count entries, which are the completed ones. A partly
				// filled entry from a failed element is either overwritten by the next element or
				// cut off here, so the sort never sees it.
				Array.Resize(ref ci_ar, count);

				if (count != 0)
				{
					// ホーム・モニター順にソートする
					Array.Sort(ci_ar);
					foreach (ControllerItemInfo c_info in ci_ar)
					{
						// In MonitorStyle mode items are added hidden; the group still holds them
						// for the comparison in analyzeXml_IDsort and for channel lookups.
						if (strGroupTitle.Equals("MonitorStyle"))
						{
							mg.addItem(c_info.C_Chnl, c_info.C_LogicalID, strGroupTitle, c_info.C_Model, Visibility.Hidden);
						}
						else
						{
							mg.addItem(c_info.C_Chnl, c_info.C_LogicalID, strGroupTitle, c_info.C_Model, Visibility.Visible);
						}
					}
				}

				// Index 0 relies on W_MonGrp_H having at least one slot, which setXML guarantees.
				this.W_MonGrp_H[0] = mg;
				ItemList.Children.Add(mg0);

				mg0 = null;
				ci_ar = null;
				xelm = null;
			}
			catch
			{
				if (onXmlAnalzeException != null)
				{
					string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
					onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
				}
				xelm = null;
			}
		}
		private void analyzeXMLFromFourCtrlInfo(string c_xmldoc, short area_number, string strGroupTitle)
		{
			if (onNotifyLogMessage != null)
			{
				onNotifyLogMessage.Invoke(this, new RecvArg("[CALL][MonitorPanel] analyzeXMLFromFourCtrlInfo", LogLevel.DEBUG1));
			}
			// Builds one home group per controller. Controllers are numbered from 1, and that
			// number is matched against each ClientMon's ClientIndex. While every controller
			// succeeds, ItemList.Children[i] and W_MonGrp_H[i] both belong to controller i+1, an
			// alignment analyzeXml relies on.
			this.HomeMonitorID = new Dictionary<string, short>();

			// If "CCNumber" is 0, 1 is used.
			int monNum = 0;
			if (0 == CCNumber)
			{
				monNum = 1;
			}
			else
			{
				monNum = CCNumber;
			}

			for (int i = 0; i < monNum; i++)
			{
				int Number = i + 1;

				// XmlDataをXDocumentオブジェクトに変換
				XElement xelm = XElement.Parse(c_xmldoc);

				// As in analyzeXMLFromCtrlInfo, mg0 is displayed and mg holds the items.
				MonitorGroup mg0 = new MonitorGroup(); 		// ホーム・モニター・グループ　タイトルクリック時利用
				MonitorGroup mg = new MonitorGroup(); 		// モニター・グループ

				mg0.onGroupClicked += new RoutedEventHandler(grp_GroupClicked);
				mg0.onGroupDClicked += new MouseButtonEventHandler(grp_GroupDClicked);

				mg0.onTitleClicked += new RoutedEventHandler(grp_onTitleClicked);

				mg0.imgarea.BeginInit();
				mg0.imgarea.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(img_path, UriKind.RelativeOrAbsolute));
				mg0.imgarea.EndInit();

				// MonitorStyle keeps the bare title on every placeholder. Otherwise controller 2
				// is titled "HOME_MONITOR_2", the same form analyzeXml gives to monitors it
				// matches to a home group.
				if (strGroupTitle.Equals("MonitorStyle"))
				{
					mg0.TitleString = strGroupTitle;
				}
				else
				{
					mg0.TitleString = strGroupTitle + Number.ToString();
				}

				// 解析
				try
				{
					// 指定したエリアのみを抽出
					var query =
						from n in xelm.Descendants ( "ClientMon" )
						where int.Parse ( n.Attribute ( "ClientIndex" ).Value ) == Number &&
							   short.Parse ( n.Parent.Attribute ( "AreaID" ).Value ) == area_number
						select n;

					// ホームモニタの情報の配列
					ControllerItemInfo[] ci_ar = new ControllerItemInfo[query.Count()];

					int count = 0;
					foreach (XElement xge_n in query)
					{
						try
						{
							string monNumVal = (string)xge_n.Attribute("Chnl");
							ci_ar[count] = new ControllerItemInfo();
							ci_ar[count].C_LogicalID = ((int)xge_n.Attribute("LogicalID")).ToString("D4");
							// The zero-based Chnl is shown one-based, so "4" becomes "05".
							ci_ar[count].C_Chnl = (Int32.Parse(monNumVal) + 1).ToString("00");
							ci_ar[count].C_Model = (string)xge_n.Attribute("Model");
							count++;

							// Chnl "2" on controller 3 gives key "2_3".
							this.HomeMonitorID[(string)xge_n.Attribute("Chnl") + "_" + Number.ToString()] = (short)(int)xge_n.Attribute("LogicalID");
						}
						catch
						{
							if (onXmlAnalzeException != null)
							{
								string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
								onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
							}
						}
					}//全体ForEach文
					Array.Resize(ref ci_ar, count);

					if (count != 0)
					{
						// ホーム・モニター順にソートする
						Array.Sort(ci_ar);
						foreach (ControllerItemInfo c_info in ci_ar)
						{
							if (strGroupTitle.Equals("MonitorStyle"))
							{
								mg.addItem(c_info.C_Chnl, c_info.C_LogicalID, strGroupTitle, c_info.C_Model, Visibility.Hidden);
							}
							else
							{
								mg.addItem(c_info.C_Chnl, c_info.C_LogicalID, strGroupTitle, c_info.C_Model, Visibility.Visible);
							}
						}
					}
					// Placeholders are appended in controller order, so while every earlier
					// controller has succeeded this one sits at ItemList.Children[i].
					this.W_MonGrp_H[i] = mg;
					ItemList.Children.Add(mg0);

					mg0 = null;
					ci_ar = null;
					xelm = null;
				}
				catch
				{
					if (onXmlAnalzeException != null)
					{
						string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
						onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
					}
					xelm = null;
					// The loop stops at the first controller whose analysis throws. That
					// controller's W_MonGrp_H slot and all later ones stay null, and no later
					// placeholders are added.
					break;
				}
			}
		}

		// <summary>
		// GroupName要素を取得
		// </summary>
		// <param name="xmldoc">XML要素</param>
		// <returns>Title要素配列名</returns>
		private string[] getTitleData(string xmldoc, short area_number)
		{
			if (onNotifyLogMessage != null)
			{
				onNotifyLogMessage.Invoke(this, new RecvArg("[CALL][MonitorPanel] getTitleData", LogLevel.DEBUG1));
			}
			// XmlDataをXDocumentオブジェクトに変換
			XElement xelm = XElement.Parse(xmldoc);
			// 要素を取得
			var query = from n in xelm.Descendants("Monitor")
						select n;
			// 要素の配列生成
			int count = query.Count();
			// A Monitor without DevId contributes null. Uniq then keeps one copy of each value in
			// first-seen order, so {"3","1","3",null} gives {"3","1",null}.
			int i = 0;
			string[] ar = new string[count];

			foreach (XElement xge_n in query)
			{
				ar[i] = (string)xge_n.Attribute("DevId");
				i++;
			}

			string[] ret_ar = Uniq(ar);

			ar = null;
			xelm = null;
			query = null;

			return ret_ar;
		}
        /// <summary>
        /// 重複を除いたデータを返す
        /// </summary>
		private string[] Uniq(object[] array)
		{
			// A string array is passed in through array covariance, and each item is read back as
			// a string. A null entry is kept once, like any other value.
			if (onNotifyLogMessage != null)
			{
				onNotifyLogMessage.Invoke(this, new RecvArg("[CALL][MonitorPanel] Uniq", LogLevel.DEBUG1));
			}
			var lst = new List<string>();
			foreach (string item in array)
			{
				if (!lst.Contains(item))
				{
					lst.Add(item);
				}
			}
			return lst.ToArray();
		}

		/// <summary>
		/// Title記入欄をソート
		/// </summary>
		/// <param name="srcTitle"></param>
		/// <returns></returns>
		private string[] sortTitle(string[] srcTitle)
		{
			if (onNotifyLogMessage != null)
			{
				onNotifyLogMessage.Invoke(this, new RecvArg("[CALL][MonitorPanel] sortTitle", LogLevel.DEBUG1));
			}
			// Numeric titles are sorted as numbers and re-rendered from int. Empty or null titles
			// collapse into one msg1203 entry in the last slot. Other titles are dropped, leaving
			// null slots that analyzeXml and analyzeXml_IDsort pass over. Example:
			// {"10","2",null,"abc"} gives {"2","10",null,msg1203}.
			string[] retArr = new string[srcTitle.Length];
			int i = 0;

			// 数値の配列, 数値の個数, 空欄のフラグ
			List<int> nums = new List<int>();
			int numCnt = 0;
			bool blankFlg = false;

			// 数値は数値の配列にまとめる
			int numVal;
			foreach (string v in srcTitle)
			{
				if (!string.IsNullOrEmpty(v))
				{
					if (int.TryParse(v, out numVal))
					{
						nums.Add(numVal);
						numCnt++;
					}
				}
				else
				{
					blankFlg = true;
				}
			}

			// ソート
			nums.Sort();

			// 数値を戻り値にセット
			for (i = 0; i < numCnt; i++)
			{
				// The parsed numbers are written back as plain integers, in ascending order,
				// starting from slot 0.
				retArr[i] = nums[i].ToString();
			}
			// The blank entry itself takes one of the srcTitle.Length slots, so no number is ever
			// written to the last slot used here.
			if (blankFlg)
			{
				// 空欄があれば最後に加える
				retArr[srcTitle.Length - 1] = Properties.Resources.msg1203;
			}

			return retArr;
		}

		private void analyzeXml(string[] title_ar, string m_xmldoc, short area_number)
		{
			if (onNotifyLogMessage != null)
			{
				onNotifyLogMessage.Invoke(this, new RecvArg("[CALL][MonitorPanel] analyzeXml", LogLevel.DEBUG1));
			}

			// XmlDataをXDocumentオブジェクトに変換
			XElement xelm = XElement.Parse(m_xmldoc);
			// other_count indexes W_MonGrp_O, gxd_count counts GXD monitors already placed, and
			// m_count counts every monitor placed in a non-home group.
			int other_count = 0;
			int gxd_count = 0;
			int m_count = 0;
			// Requires the HomeMonitorID created in the first phase. Its entries are dropped here
			// and refilled below, but only for titles matched to a home group.
			this.HomeMonitorID.Clear();
			foreach (string title_s in title_ar)
			{
				if (title_s == null)
				{
					continue;
				}
				MonitorGroup mg = new MonitorGroup();    // モニターのグループ
				mg.onGroupClicked += new RoutedEventHandler(grp_GroupClicked);
				mg.onGroupDClicked += new MouseButtonEventHandler(grp_GroupDClicked);

				string title_t = title_s;
				IEnumerable<XElement> query;
				// Blank-title groups get no image and no title-click handler, so their title never
				// opens MonitorStyleWindow.
				if (title_t.Equals(Properties.Resources.msg1203)) //数値以外の空白が
				{
					try
					{
						query =
							from n in xelm.Descendants("Monitor")   	 //全体Elementを取得
							where string.IsNullOrEmpty((string)n.Attribute("DevId")) &&
								   short.Parse(n.Attribute("AreaID").Value) == area_number
							select n;
					}
					catch
					{
						if (onXmlAnalzeException != null)
						{
							string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
							onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
						}
						continue;
					}
				}
				else	//数値入り
				{
					// Numbered groups get the image and the title-click handler.
					mg.imgarea.BeginInit();
					mg.imgarea.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(img_path, UriKind.RelativeOrAbsolute));
					mg.imgarea.EndInit();
					mg.onTitleClicked += new RoutedEventHandler(grp_onTitleClicked);

					try
					{
						query =
							from n in xelm.Descendants("Monitor")   	 //全体Elementを取得
							where (string)n.Attribute("DevId") == title_s && short.Parse(n.Attribute("AreaID").Value) == area_number
							select n;
					}
					catch
					{
						if (onXmlAnalzeException != null)
						{
							string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
							onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
						}
						continue;
					}
				}

				// モニターの情報の配列
				MonitorItemInfo[] mi_ar = new MonitorItemInfo[query.Count()];

				int count = 0;

				foreach (XElement xge_n in query)
				{
					// HOME_MONITOR設定のため，Chnl要素を取得する
					try
					{
						// The reader walks this Monitor and every element under it. monNum ends
						// with the last Chnl attribute met in document order, or stays empty when
						// there is none.
						XmlReader rd = xge_n.CreateReader();
						string monNum = string.Empty;
						while (rd.Read())
						{
							// XmlNodeTypeがElement（要素ノード）場合のみ処理する
							if (rd.NodeType == XmlNodeType.Element)
							{
								while (rd.MoveToNextAttribute())
								{
									switch (rd.Name)
									{
										case "Chnl":
											monNum = rd.Value;
											break;
										default:
											break;
									}
								}
							}
						}
						rd.Close();
						rd = null;

						mi_ar[count] = new MonitorItemInfo();
						mi_ar[count].M_LogicalID = ((int)xge_n.Attribute("LogicalID")).ToString("D4");
						if (string.IsNullOrEmpty(monNum))
						{
							mi_ar[count].M_Chnl = string.Empty;
						}
						else
						{
							// Unlike the ClientMon channel, this Chnl is not shifted, so "3"
							// becomes "03".
							mi_ar[count].M_Chnl = Int32.Parse(monNum).ToString("00");
						}
						mi_ar[count].M_AreaID = (string)xge_n.Attribute("AreaID");
						mi_ar[count].M_SWType = (string)xge_n.Attribute("SWType");
						mi_ar[count].M_Model = (string)xge_n.Attribute("Model");
						mi_ar[count].M_DevId = (string)xge_n.Attribute("DevId");

						// Numbered titles are combined with the monitor's own Title, or else its
						// Model. Title "12" with Title "Lobby" gives "12_Lobby"; with a blank
						// Title and Model "X" it gives "12_X". A Monitor without a Title attribute
						// throws at Trim and is left out by the catch below.
						if (title_t != "No NAME" && !title_t.Equals(Properties.Resources.msg1203))// 数値入りタイトル
						{
							string titleVal = (string)xge_n.Attribute("Title");
							titleVal = titleVal.Trim();
							if (!string.IsNullOrEmpty(titleVal))
							{
								mi_ar[count].M_Title = title_t + "_" + titleVal;
							}
							else if (!string.IsNullOrEmpty(mi_ar[count].M_Model))
							{
								mi_ar[count].M_Title = title_t + "_" + mi_ar[count].M_Model;
							}
							else
							{
								mi_ar[count].M_Title = title_t;
							}
							// The group takes the title of the last monitor read, so monitors with
							// different Title values leave the group named after the last one.
							mg.TitleString = mi_ar[count].M_Title;
						}
						else
						{
							mi_ar[count].M_Title = title_t;
							mg.TitleString = title_t;
						}
						count++;
					}
					catch
					{
						if (onXmlAnalzeException != null)
						{
							string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
							onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
						}
					}
				}//全体ForEach文
				// Monitors skipped by the catch leave empty slots at the end; they are dropped.
				Array.Resize(ref mi_ar, count);
				if (count != 0)
				{
					if (title_t != "No NAME" && !title_t.Equals(Properties.Resources.msg1203))
					{
						// Blank-title groups keep document order; numbered groups use
						// MonitorItemInfo's own ordering.
						Array.Sort(mi_ar);
					}
					int monGrpIndex = 0;
					int monNumCnt = 0;
					if (0 == CCNumber)
					{
						monNumCnt = 1;
					}
					else
					{
						monNumCnt = CCNumber;
					}

					// Only for this model is every controller's home group searched for one whose
					// first item matches. A controller with no group or no items is passed over.
					// Otherwise, or when nothing matches, controller 1's group at index 0 is used.
					if (mi_ar[0].M_Model == "WV-ASM970 VP")
					{
						for (int iIndex = 0; iIndex < monNumCnt; iIndex++)
						{
							if (this.W_MonGrp_H.Length > iIndex && null != this.W_MonGrp_H[iIndex] && null != this.W_MonGrp_H[iIndex].stkPanel &&
				 				this.W_MonGrp_H[iIndex].stkPanel.Children.Count > 0 && mi_ar[0].M_LogicalID == ((MonitorItem)this.W_MonGrp_H[iIndex].stkPanel.Children[0]).LogicalID)
							{
								monGrpIndex = iIndex;
								break;
							}
						}
					}
					// If the chosen home group has no items, the title is handled as an ordinary
					// group below.
					if (W_MonGrp_H[monGrpIndex].stkPanel.Children.Count != 0)
					{
						if (mi_ar[0].M_LogicalID == ((MonitorItem)W_MonGrp_H[monGrpIndex].stkPanel.Children[0]).LogicalID)
						{
							// A title whose first monitor equals the first item of the chosen home
							// group becomes that home group. Its monitors go into the placeholder of
							// the same controller, number monGrpIndex, which works only while the
							// placeholders are still the first children.
							foreach (MonitorItemInfo m in mi_ar)
							{

								int HomeCountVal = monGrpIndex + 1;
								m.M_Title = "HOME_MONITOR_" + HomeCountVal.ToString();

								((MonitorGroup)ItemList.Children[monGrpIndex]).addItem(m.M_Chnl, m.M_LogicalID, m.M_Title, m.M_Model, Visibility.Visible);

								// The Monitor channel is stored minus one, so Chnl 3 in the first
								// controller's group gives key "2_1". This is the same form
								// analyzeXMLFromFourCtrlInfo builds from the raw ClientMon Chnl,
								// and the one SearchHomeMonitorId looks up.
								int monValue = Int32.Parse(m.M_Chnl) - 1;
								this.HomeMonitorID[monValue.ToString() + "_" + HomeCountVal.ToString()] = short.Parse(m.M_LogicalID);
							}
							// W_MonGrp_H now points at the placeholder shown on the panel, so
							// later lookups see the items added here. The group built for this
							// title is never added to the panel.
							this.W_MonGrp_H[monGrpIndex] = (MonitorGroup)ItemList.Children[monGrpIndex];
						}
						else
						{
							// The three branches differ only in their limits. Blank-model and
							// other-model groups check m_count alone, while a model containing GXD
							// also needs gxd_count under its limit. The first monitor's model
							// decides for the whole group. A group over its limit is not added and
							// takes no W_MonGrp_O slot.
							if (string.IsNullOrEmpty(mi_ar[0].M_Model))
							{
								if (m_count < MAX_MONITOR_NUM)
								{
									foreach (MonitorItemInfo m in mi_ar)
									{
										mg.addItem(m.M_Chnl, m.M_LogicalID, m.M_Title, m.M_Model, Visibility.Visible);
										m_count++;
									}
									ItemList.Children.Add(mg);
									W_MonGrp_O[other_count] = mg;
									other_count++;
								}
							}
							else if (mi_ar[0].M_Model.Contains(GXD_MONITOR))
							{
								if (gxd_count < MAX_GXD_MONITOR_NUM && m_count < MAX_MONITOR_NUM)
								{
									foreach (MonitorItemInfo m in mi_ar)
									{
										mg.addItem(m.M_Chnl, m.M_LogicalID, m.M_Title, m.M_Model, Visibility.Visible);
										gxd_count++;
										m_count++;
									}
									ItemList.Children.Add(mg);
									W_MonGrp_O[other_count] = mg;
									other_count++;
								}
							}
							else
							{
								if (m_count < MAX_MONITOR_NUM)
								{
									foreach (MonitorItemInfo m in mi_ar)
									{
										mg.addItem(m.M_Chnl, m.M_LogicalID, m.M_Title, m.M_Model, Visibility.Visible);
										m_count++;
									}
									ItemList.Children.Add(mg);
									W_MonGrp_O[other_count] = mg;
									other_count++;
								}
							}
						}
					}
					else
					{
						// Same placement rules as above, used when the chosen home group has no
						// items.
						if (string.IsNullOrEmpty(mi_ar[0].M_Model))
						{
							if (m_count < MAX_MONITOR_NUM)
							{
								foreach (MonitorItemInfo m in mi_ar)
								{
									mg.addItem(m.M_Chnl, m.M_LogicalID, m.M_Title, m.M_Model, Visibility.Visible);
									m_count++;
								}
								ItemList.Children.Add(mg);
								W_MonGrp_O[other_count] = mg;
								other_count++;
							}
						}
						else if (mi_ar[0].M_Model.Contains(GXD_MONITOR))
						{
							if (gxd_count < MAX_GXD_MONITOR_NUM && m_count < MAX_MONITOR_NUM)
							{
								foreach (MonitorItemInfo m in mi_ar)
								{
									mg.addItem(m.M_Chnl, m.M_LogicalID, m.M_Title, m.M_Model, Visibility.Visible);
									gxd_count++;
									m_count++;
								}
								ItemList.Children.Add(mg);
								W_MonGrp_O[other_count] = mg;
								other_count++;
							}
						}
						else
						{
							if (m_count < MAX_MONITOR_NUM)
							{
								foreach (MonitorItemInfo m in mi_ar)
								{
									mg.addItem(m.M_Chnl, m.M_LogicalID, m.M_Title, m.M_Model, Visibility.Visible);
									m_count++;
								}
								ItemList.Children.Add(mg);
								W_MonGrp_O[other_count] = mg;
								other_count++;
							}
						}
					}
				}


			}// 全体ForEach文
		}

		private void analyzeXml_IDsort(string[] title_ar, string m_xmldoc, short area_number)
		{
			if (onNotifyLogMessage != null)
			{
				onNotifyLogMessage.Invoke(this, new RecvArg("[CALL][MonitorPanel] analyzeXml", LogLevel.DEBUG1));
			}

			// XmlDataをXDocumentオブジェクトに変換
			XElement xelm = XElement.Parse(m_xmldoc);
			// Collects the monitors of every title into one list, sorts it with
			// MonitorItemInfo_IDsort's ordering, and adds them all hidden to the first child, the
			// MonitorStyle placeholder. Here other_count counts monitors toward MAX_MONITOR_NUM,
			// and m_count selects the home group compared with each title. HomeMonitorID keeps the
			// keys from the first phase.
			int other_count = 0;
			int gxd_count = 0;
			int m_count = 0;
			bool CC_no_comp = true;   // つなげた時、それぞれのCCはIDで順に並んでいる前提である。
			// true : 起動時で、folder_10　がfolder_2より先に始まる可能性がある。
			// false: それ以降
			List<MonitorItemInfo_IDsort> outputMonitorInfoAr = new List<MonitorItemInfo_IDsort>();
			foreach (string title_s in title_ar)
			{
				if (title_s == null)
				{
					continue;
				}
				string title_t = title_s;
				// m_count runs 0, 1, … for the first CCNumber titles, then stays 0 for all the
				// rest; with CCNumber 2, titles get 0, 1, 0, 0, and so on. With CCNumber 0 every
				// title gets 0. Titles skipped by continue do not advance it.
				if (m_count == CCNumber || !CC_no_comp)
				{
					m_count = 0;
					CC_no_comp = false;
				}

				IEnumerable<XElement> query;
				if (title_t.Equals(Properties.Resources.msg1203)) //数値以外の空白が
				{
					try
					{
						query =
							from n in xelm.Descendants("Monitor")   	 //全体Elementを取得
							where string.IsNullOrEmpty((string)n.Attribute("DevId")) &&
								   short.Parse(n.Attribute("AreaID").Value) == area_number
							select n;
					}
					catch
					{
						if (onXmlAnalzeException != null)
						{
							string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
							onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
						}
						continue;
					}
				}
				else	//数値入り
				{
					try
					{
						query =
							from n in xelm.Descendants("Monitor")   	 //全体Elementを取得
							where (string)n.Attribute("DevId") == title_s && short.Parse(n.Attribute("AreaID").Value) == area_number
							select n;
					}
					catch
					{
						if (onXmlAnalzeException != null)
						{
							string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
							onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
						}
						continue;
					}
				}

				// モニターの情報の配列
				MonitorItemInfo_IDsort[] mi_ar = new MonitorItemInfo_IDsort[query.Count()];

				int count = 0;

				foreach (XElement xge_n in query)
				{
					// HOME_MONITOR設定のため，Chnl要素を取得する
					try
					{
						XmlReader rd = xge_n.CreateReader();
						string monNum = string.Empty;
						while (rd.Read())
						{
							// XmlNodeTypeがElement（要素ノード）場合のみ処理する
							if (rd.NodeType == XmlNodeType.Element)
							{
								while (rd.MoveToNextAttribute())
								{
									switch (rd.Name)
									{
										case "Chnl":
											monNum = rd.Value;
											break;
										default:
											break;
									}
								}
							}
						}
						rd.Close();
						rd = null;

						mi_ar[count] = new MonitorItemInfo_IDsort();
						mi_ar[count].M_LogicalID = ((int)xge_n.Attribute("LogicalID")).ToString("D4");
						if (string.IsNullOrEmpty(monNum))
						{
							mi_ar[count].M_Chnl = string.Empty;
						}
						else
						{
							mi_ar[count].M_Chnl = Int32.Parse(monNum).ToString("00");
						}
						mi_ar[count].M_AreaID = (string)xge_n.Attribute("AreaID");
						mi_ar[count].M_SWType = (string)xge_n.Attribute("SWType");
						mi_ar[count].M_Model = (string)xge_n.Attribute("Model");
						mi_ar[count].M_DevId = (string)xge_n.Attribute("DevId");

						if (title_t != "No NAME" && !title_t.Equals(Properties.Resources.msg1203))// 数値入りタイトル
						{
							string titleVal = (string)xge_n.Attribute("Title");
							titleVal = titleVal.Trim();
							if (!string.IsNullOrEmpty(titleVal))
							{
								mi_ar[count].M_Title = title_t + "_" + titleVal;
							}
							else if (!string.IsNullOrEmpty(mi_ar[count].M_Model))
							{
								mi_ar[count].M_Title = title_t + "_" + mi_ar[count].M_Model;
							}
							else
							{
								mi_ar[count].M_Title = title_t;
							}
						}
						else
						{
							mi_ar[count].M_Title = title_t;
						}
						count++;
					}
					catch
					{
						if (onXmlAnalzeException != null)
						{
							string errorMsg = "[ERROR][MonitorPanel] XML Parse Error occurred in the middle of the analysis processing.";
							onXmlAnalzeException(null, new XmlAnalyzeArgs(errorMsg));
						}
					}
				}//全体ForEach文
				Array.Resize(ref mi_ar, count);
				if (count != 0)
				{
					if (title_t != "No NAME" && !title_t.Equals(Properties.Resources.msg1203))
					{
						Array.Sort(mi_ar);
					}
				}
				if (count != 0)
				{
					if (W_MonGrp_H[m_count].stkPanel.Children.Count != 0)
					{
						// A title whose first monitor matches the first item of that home group is
						// renamed HOME_MONITOR_<m_count+1>, and its monitors are added without
						// counting toward the limits.
						if (mi_ar[0].M_LogicalID == ((MonitorItem)W_MonGrp_H[m_count].stkPanel.Children[0]).LogicalID)
						{
							foreach (MonitorItemInfo_IDsort m in mi_ar)
							{
								int HomeCountVal = m_count + 1;
								m.M_Title = "HOME_MONITOR_" + HomeCountVal.ToString();
								outputMonitorInfoAr.Add(m);
							}
						}
						else
						{
							// Limits work as in analyzeXml, except that other_count here holds the
							// monitor total.
							if (string.IsNullOrEmpty(mi_ar[0].M_Model))
							{
								if (other_count < MAX_MONITOR_NUM)
								{
									foreach (MonitorItemInfo_IDsort m in mi_ar)
									{
										outputMonitorInfoAr.Add(m);
										other_count++;
									}
								}
							}
							else if (mi_ar[0].M_Model.Contains(GXD_MONITOR))
							{
								if (gxd_count < MAX_GXD_MONITOR_NUM && other_count < MAX_MONITOR_NUM)
								{
									foreach (MonitorItemInfo_IDsort m in mi_ar)
									{
										outputMonitorInfoAr.Add(m);
										gxd_count++;
										other_count++;
									}
								}
							}
							else
							{
								if (other_count < MAX_MONITOR_NUM)
								{
									foreach (MonitorItemInfo_IDsort m in mi_ar)
									{
										outputMonitorInfoAr.Add(m);
										other_count++;
									}
								}
							}
						}
					}
					else
					{
						if (string.IsNullOrEmpty(mi_ar[0].M_Model))
						{
							if (other_count < MAX_MONITOR_NUM)
							{
								foreach (MonitorItemInfo_IDsort m in mi_ar)
								{
									outputMonitorInfoAr.Add(m);
									other_count++;
								}
							}
						}
						else if (mi_ar[0].M_Model.Contains(GXD_MONITOR))
						{
							if (gxd_count < MAX_GXD_MONITOR_NUM && other_count < MAX_MONITOR_NUM)
							{
								foreach (MonitorItemInfo_IDsort m in mi_ar)
								{
									outputMonitorInfoAr.Add(m);
									gxd_count++;
									other_count++;
								}
							}
						}
						else
						{
							if (other_count < MAX_MONITOR_NUM)
							{
								foreach (MonitorItemInfo_IDsort m in mi_ar)
								{
									outputMonitorInfoAr.Add(m);
									other_count++;
								}
							}
						}
					}
				}
				m_count++;
			}// 全体ForEach文

			MonitorItemInfo_IDsort[] outputMonitorInfos = outputMonitorInfoAr.ToArray();
			// The single sort runs across all titles, so items from different DevId values can
			// interleave in the final order.
			Array.Sort(outputMonitorInfos);
			foreach (MonitorItemInfo_IDsort outputMonitorInfo in outputMonitorInfos)
			{
				((MonitorGroup)ItemList.Children[0]).addItem(outputMonitorInfo.M_Chnl, outputMonitorInfo.M_LogicalID, outputMonitorInfo.M_Title, outputMonitorInfo.M_Model, Visibility.Hidden);
			}

			// Every child after the first, one per further controller, is collapsed, leaving a
			// single MonitorStyle entry visible.
			for (int i = 0; i < ItemList.Children.Count; i++)
			{
				if (0 != i)
				{
					ItemList.Children[i].Visibility = Visibility.Collapsed;
				}
			}
		}

		void grp_GroupClicked(object sender, RoutedEventArgs e)
		{
			// Forwards the group's click with its original sender and arguments.
			if (onClickMonitorItem != null)
			{
				onClickMonitorItem.Invoke(sender, e);
			}
		}
		void grp_GroupDClicked(object sender, MouseButtonEventArgs e)
		{
			// The sender must be a MonitorItem, otherwise the cast throws. A locked item's
			// double-click is reported as onReleaseEvent instead of onDClickMonitorItem.
			if (((MonitorItem)sender).IsLocked)
			{
				if (onReleaseEvent != null)
				{
					onReleaseEvent.Invoke(sender, e);
				}
			}
			else
			{
				if (onDClickMonitorItem != null)
				{
					onDClickMonitorItem.Invoke(sender, e);
				}
			}
		}
		void grp_onTitleClicked(object sender, RoutedEventArgs e)
		{
			// Opens MonitorStyleWindow at the mouse's screen position, but only while the group's
			// image is visible. setMonItemBorderVisibility shows that image when a titled item in
			// the group is selected. The window's label and device choice come from the title and
			// device type that method stored on the group.
			MonitorGroup mtlPanel = sender as MonitorGroup;
			if (mtlPanel != null)
			{
				if (mtlPanel.imgarea.IsVisible)
				{
					MonitorStyleWindow window = new MonitorStyleWindow();
					window.onMonitoDivided += new RoutedEventHandler(msw_onMonitoDivided);
					window.onCloseWindow += new EventHandler(msw_onCloseWindow);
					System.Windows.Point pOld = this.PointToScreen(Mouse.GetPosition(this));
					string monitorTitle = mtlPanel.monitorTitle;
					string monitorDevType = mtlPanel.strDevType;

					// Any device type without "ASM970", or none, is treated as GXD.
					if (monitorDevType != null && monitorDevType.Contains(OWN_MONITOR))
					{
						window.SelectMonitorID(MonDevice.ASM);
						window.label1.Text = Properties.Resources.msg1214 + OWN_MONITOR + Properties.Resources.msg1215 + monitorTitle + Properties.Resources.msg1216;
					}
					else
					{
						window.SelectMonitorID(MonDevice.GXD);
						window.label1.Text = Properties.Resources.msg1214 + "GXD400" + Properties.Resources.msg1215 + monitorTitle + Properties.Resources.msg1216;
					}

					window.Top = pOld.Y;
					window.Left = pOld.X;
					window.Show();
				}
			}
		}
		void msw_onCloseWindow(object sender, EventArgs e)
		{
			MonitorStyleWindow wnd = sender as MonitorStyleWindow;
			if (wnd != null)
			{
				// Detaches the handlers attached when the window was opened. Removing a new
				// delegate for the same method and target removes the earlier one.
				wnd.onMonitoDivided -= new RoutedEventHandler(msw_onMonitoDivided);
				wnd.onCloseWindow -= new EventHandler(msw_onCloseWindow);
				wnd = null;
			}
			e = null;
		}

		void msw_onMonitoDivided(object sender, RoutedEventArgs e)
		{
			// Re-raised with the window as sender.
			if (onSeparateEvent != null)
			{
				onSeparateEvent.Invoke(sender, e);
			}
		}

		public void setMonItemBorderVisibility(string l_LogicalID, bool bSetupFlg)
		{
			// Moves the frame border from item c_MonitorID to item l_LogicalID. cnt counts the
			// items touched, and the scan stops after the group in which the second one is found.
			// With bSetupFlg there is no previous item, so cnt starts at 1 and the first match
			// ends the scan. Passing the current ID again does nothing.
			short cnt = 0;
			bool bTitleNameFlg1 = false;
			bool bTitleNameFlg2 = false;

			if (bSetupFlg)
			{
				c_MonitorID = null;
				cnt = 1;
			}

			if (l_LogicalID != c_MonitorID)
			{
				foreach (MonitorGroup mg in ItemList.Children)
				{
					foreach (MonitorItem mi in mg.stkPanel.Children)
					{
						if (mi.LogicalID == l_LogicalID)
						{
							// Selecting an item whose title is not msg1203 marks its group for
							// showing the image. The group is also given that item's title and
							// model for grp_onTitleClicked.
							if (mi.Title != Properties.Resources.msg1203)
							{
								bTitleNameFlg1 = true;
							}
							mi.FrameBorder.Visibility = Visibility.Visible;
							mg.monitorTitle = mi.Title;
							mg.strDevType = mi.Model;
							cnt++;
						}
						if (mi.LogicalID == c_MonitorID)
						{
							if (mi.Title != Properties.Resources.msg1203)
							{
								bTitleNameFlg2 = true;
							}
							mi.FrameBorder.Visibility = Visibility.Hidden;
							cnt++;
						}
					}
					// If the new and previous items share a group, the image stays visible. A
					// group holding only the previous titled item has its image hidden.
					if (bTitleNameFlg1)
					{
						mg.imgarea.Visibility = System.Windows.Visibility.Visible;
						bTitleNameFlg1 = false;
						if (bTitleNameFlg2)
						{
							bTitleNameFlg2 = false;
						} 
					}
					else if (bTitleNameFlg2)
					{
						mg.imgarea.Visibility = System.Windows.Visibility.Hidden;
						bTitleNameFlg2 = false;
					}
					if (2 <= cnt)
					{
						break;
					}
				}
				c_MonitorID = l_LogicalID;
			}
		}

		// <summary>
		// ホーム・モニターかどうか
		// </summary>
		// <param name="l_LogicalID">論理ID</param>
		// <param name="msg">トレースログ メッセージ</param>
		// <returns>true = ホーム・モニター， false = それ以外</returns>
		public bool isHomeMonitor( string l_LogicalID, ref string msg )
		{
			// The first item with this logical ID decides, by its model alone. No model gives
			// false with msg null, a model containing GXD400 gives false with a GXD400 message,
			// and any other model gives true with an ASM970 message. An unknown ID gives false and
			// leaves msg unchanged.
			foreach ( MonitorGroup mg in ItemList.Children )
			{
				foreach ( MonitorItem mi in mg.stkPanel.Children )
				{
					if ( mi.LogicalID == l_LogicalID )
					{
						if( null == mi.Model )
						{
							msg = null;
							return false;
						}
						else if ( mi.Model.Contains ( "GXD400" ) )
						{
							msg = Properties.Resources.msg1214 + "GXD400" + Properties.Resources.msg1215 + mi.Title + Properties.Resources.msg1216;
							return false;
						}

						msg = Properties.Resources.msg1214 + OWN_MONITOR + Properties.Resources.msg1215 + mi.Title + Properties.Resources.msg1216;
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// ホーム・モニターの論理IDを検索する
		/// </summary>
		/// <param name="chNo">回線番号</param>
		/// <param name="monWinNum">モニター番号</param>
		/// <returns></returns>
		internal short SearchHomeMonitorId( int chNo, int monWinNum )
		{
			// Builds the key in the same form as HomeMonitorID, so chNo 2 with monWinNum 1 looks
			// up "2_1"; -1 means no entry. Requires setXML to have created the map.
			short retVal = -1;
			string val = chNo.ToString() + "_" + monWinNum.ToString();
			if ( this.HomeMonitorID.ContainsKey( val ) )
			{
				retVal = this.HomeMonitorID[val];
			}
			return retVal;
		}

		internal int SearchHomeMonitorChannel(string logicalID)
		{
			// Scans home groups 0 to CCNumber-1 and returns a matching item's ChnlID as an int, or
			// -1 if none matches. The break leaves only the item loop, so a match in a later group
			// replaces an earlier one. A ChnlID that fails to parse yields 0.
			int retNum = -1;
			for(int i=0; i < CCNumber; i++)
			{
				if(null != this.W_MonGrp_H[i])
				{
					// Off the UI thread the same scan runs through Dispatcher.Invoke, which waits
					// for it to finish. The delegate therefore reads i and writes retNum before
					// the loop moves on.
					if(this.Dispatcher.CheckAccess())
					{
						if(this.W_MonGrp_H[i].stkPanel.Children.Count != 0)
						{
							foreach(MonitorItem mi in this.W_MonGrp_H[i].stkPanel.Children)
							{
								if(mi.LogicalID == logicalID)
								{
									int.TryParse(mi.ChnlID, out retNum);
									break;
								}
							}
						}
					}
					else
					{
						System.Action action = delegate
						{
							Trace.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fffff") + " SearchHomeAction");
							if(this.W_MonGrp_H[i].stkPanel.Children.Count != 0)
							{
								foreach(MonitorItem mi in this.W_MonGrp_H[i].stkPanel.Children)
								{
									if(mi.LogicalID == logicalID)
									{
										int.TryParse(mi.ChnlID, out retNum);
										break;
									}
								}
							}
						};
						this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, action);
					}
				}
			}
			return retNum;
		}
	}
}
