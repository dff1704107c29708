using System;
using System.IO;

namespace ASM970.Lib.OperationLog
{
    /// <summary>
    /// Operation log: one dated line per operation in log/operation.log of the program's folder.
    /// </summary>
    public static class clsCtrlOpeLog
    {
        public static class CamTree
        {
            public static class CamPanel
            {
                public enum OpeType
                {
                    StartRefWinFromCamPanel,
                    IpDirectAccess,
                }

                /// <summary>
                /// Appends e.g. "2026/12/14 09:30:00 IpDirectAccess 42 False".
                /// </summary>
                public static void Write(OpeType type, int cameraNo, bool flag)
                {
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, "operation.log"),
                        DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + type + " " + cameraNo + " " + flag + Environment.NewLine);
                }
            }
        }
    }
}
