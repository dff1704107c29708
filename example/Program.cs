using System;
using System.Windows;
using System.Windows.Media;
using ASM970.control.GUI.LPanel;
using ASM970.Lib.XML;

namespace Example
{
    /// <summary>
    /// Example host of MainLeftPanel, over the sample system that the build copies from
    /// stubs/cache to the output folder's cache/. Runs on Windows only.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Controllers in stubs/cache/ctrlinfo.xml.
        /// </summary>
        private const int CC_NUMBER = 2;

        /// <summary>
        /// First area of stubs/cache/1_areainfo.xml.
        /// </summary>
        private const short FIRST_AREA = 1;

        [STAThread]
        public static void Main()
        {
            MainLeftPanel panel = new MainLeftPanel();
            panel.XML_INFO = new XMLServerInfo();
            panel.CCNumber = CC_NUMBER;
            panel.AreaChgRight = "1";

            panel.onNotifyLogMessage += (s, e) => Console.WriteLine(e.Level + " " + e.Message);
            panel.onXmlAnalzeException += (s, e) => Console.WriteLine(e.Message);
            panel.MapChange += (s, e) => Console.WriteLine("MapChange: unit " + e.Message);
            // The host locks and releases a monitor; a locked item's double-click raises onMonitorRelease.
            panel.onMonitorLock += (s, e) =>
            {
                ((MonitorItem)s).IsLocked = true;
                Console.WriteLine("Lock: monitor " + ((MonitorItem)s).LogicalID);
            };
            panel.onMonitorRelease += (s, e) =>
            {
                ((MonitorItem)s).IsLocked = false;
                Console.WriteLine("Release: monitor " + ((MonitorItem)s).LogicalID);
            };
            panel.onSeparateChange += (s, e) => Console.WriteLine("Split: " + ((MonitorStyleWindow)s).MonitorNumber);
            // The area list follows the unit shown, and MapChange is raised.
            panel.onUnitTitleClicked += (s, e) => panel.AreaReBuildItem(((CameraUnitGroup)s).UnitID);

            panel.onAreaSelect += (s, e) =>
            {
                panel.focusSet(s, 1);
                panel.releaseNotSelectedItem(s);
                panel.ScreenBuild_MonitorTreePanel(((AreaItem)s).AreaID, 0);
            };
            panel.onMonitorSelect += (s, e) => panel.setMonItemBorderVisibility(((MonitorItem)s).LogicalID, false);
            panel.onCameraSelect += (s, e) => panel.setCamItemVisibility(((CameraItem)s).CameraLID, -1, -1, false);
            panel.onDVRMultiScreenSelect += (s, e) =>
            {
                RecorderItem rec = (RecorderItem)s;
                panel.setCamItemVisibility(-1, rec.DvrID, rec.UnitID, false);
            };

            panel.ScreenBuild_AreaPanel();
            panel.ScreenBuild_MonitorTreePanel(FIRST_AREA, 0);
            panel.ScreenBuild_CameraTreePanel(0);

            Window window = new Window();
            window.Title = "LPanel example";
            window.Width = 320;
            window.Height = 720;
            window.Background = Brushes.Black;
            window.Content = panel;
            new Application().Run(window);
        }
    }
}
