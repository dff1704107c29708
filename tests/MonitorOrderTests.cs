/*
 * Checks the orderings that Array.Sort gives the controller and monitor entries through their own
 * comparison. For ControllerItemInfo and MonitorItemInfo the order is by channel, then by logical
 * ID. For MonitorItemInfo_IDsort it is by logical ID alone, and every field is compared as a
 * number, not as text.
 */
using System;
using System.Linq;
using ASM970.control.GUI.LPanel;
using Xunit;

namespace LPanel.Tests
{
    /// <summary>
    /// The orderings that the monitor tree sorts its home monitors and DevId groups by.
    /// </summary>
    public class MonitorOrderTests
    {
        [Fact]
        public void ControllerItems_SortByChannelThenLogicalID_AsNumbers()
        {
            ControllerItemInfo[] items =
            {
                new ControllerItemInfo { C_Chnl = "10", C_LogicalID = "1" },
                new ControllerItemInfo { C_Chnl = "9", C_LogicalID = "12" },
                new ControllerItemInfo { C_Chnl = "9", C_LogicalID = "3" },
            };
            // Compared as text, "10" would come before "9" and "12" before "3"; the expected order
            // shows both are compared as numbers.
            Array.Sort(items);
            Assert.Equal(new[] { "9/3", "9/12", "10/1" }, items.Select(i => i.C_Chnl + "/" + i.C_LogicalID));
        }

        [Fact]
        public void MonitorItems_SortByChannelThenLogicalID_AsNumbers()
        {
            MonitorItemInfo[] items =
            {
                new MonitorItemInfo { M_Chnl = "10", M_LogicalID = "1" },
                new MonitorItemInfo { M_Chnl = "09", M_LogicalID = "0012" },
                new MonitorItemInfo { M_Chnl = "9", M_LogicalID = "0003" },
            };
            // "09" and "9" both count as channel 9, so those two entries are ordered by logical
            // ID, and "0003" (3) comes before "0012" (12).
            Array.Sort(items);
            Assert.Equal(new[] { "9/0003", "09/0012", "10/1" }, items.Select(i => i.M_Chnl + "/" + i.M_LogicalID));
        }

        [Fact]
        public void MonitorItemsIDsort_SortByLogicalIDAlone()
        {
            MonitorItemInfo_IDsort[] items =
            {
                new MonitorItemInfo_IDsort { M_Chnl = "1", M_LogicalID = "10" },
                new MonitorItemInfo_IDsort { M_Chnl = "2", M_LogicalID = "9" },
            };
            // The channels 1 and 2 would give the opposite order, so this checks that only the
            // logical ID, 9 before 10, decides.
            Array.Sort(items);
            Assert.Equal(new[] { "9", "10" }, items.Select(i => i.M_LogicalID));
        }
    }
}
