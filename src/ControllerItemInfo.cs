/*
 * Holds a controller's ID, channel and model as strings and sorts them numerically by channel,
 * then by logical ID.
 */
using System;

namespace ASM970.control.GUI.LPanel
{
    public class ControllerItemInfo : IComparable
    {
        public string C_LogicalID { get; set; }
        public string C_Chnl { get; set; }
        public string C_Model { get; set; }
        public int CompareTo(object obj)
        {
            // Example: channel "2" against "5" gives -3, so the first item sorts earlier.
            int ret = int.Parse(this.C_Chnl) - int.Parse(((ControllerItemInfo)obj).C_Chnl);
            if (ret != 0)
            {
                return ret;
            }
            return int.Parse(this.C_LogicalID) - int.Parse(((ControllerItemInfo)obj).C_LogicalID);
        }
    }
}
