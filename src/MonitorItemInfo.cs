/*
 * Two string-based monitor records that differ only in how they sort. MonitorItemInfo orders by
 * numeric channel and then by numeric logical ID. MonitorItemInfo_IDsort orders by numeric logical
 * ID alone, and it also carries an integer list, M_PList. Both compare through int.Parse, so a
 * non-numeric ID or channel makes the comparison throw.
 */
using System;
using System.Collections.Generic;

namespace ASM970.control.GUI.LPanel
{
    public class MonitorItemInfo : IComparable
    {
        public string M_LogicalID { get; set; }
        public string M_Chnl { get; set; }
        public string M_AreaID { get; set; }
        public string M_SWType { get; set; }
        public string M_Model { get; set; }
        public string M_Title { get; set; }
        public string M_DevId { get; set; }
        public int CompareTo(object obj)
        {
            int ret = int.Parse(this.M_Chnl) - int.Parse(((MonitorItemInfo)obj).M_Chnl);
            if (ret != 0)
            {
                return ret;
            }
            // This line is reached only when the channels are equal: IDs "10" and "3" give 7, so
            // ID 3 comes first.
            return int.Parse(this.M_LogicalID) - int.Parse(((MonitorItemInfo)obj).M_LogicalID);
        }
    }

    public class MonitorItemInfo_IDsort : IComparable
    {
        public string M_LogicalID { get; set; }
        public string M_Chnl { get; set; }
        public string M_AreaID { get; set; }
        public string M_SWType { get; set; }
        public string M_Model { get; set; }
        public string M_Title { get; set; }
        public List<int> M_PList { get; set; } 
        public string M_DevId { get; set; }
        public int CompareTo(object obj)
        {
            // The channel is ignored here, so items from different channels interleave by ID.
            return int.Parse(this.M_LogicalID) - int.Parse(((MonitorItemInfo_IDsort)obj).M_LogicalID);
        }
    }
}
