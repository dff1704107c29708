using System;
using ASM970.Lib.WriteLog;

namespace ASM970.Lib.Common
{
    /// <summary>
    /// Event data of a message and its log level, fixed at construction.
    /// </summary>
    public class RecvArg : EventArgs
    {
        private string _message;
        private LogLevel _level;

        public string Message
        {
            get { return _message; }
        }

        public LogLevel Level
        {
            get { return _level; }
        }

        public RecvArg(string message, LogLevel level)
        {
            _message = message;
            _level = level;
        }
    }

    /// <summary>
    /// Kind of structure list asked of XMLServerInfo.getStructureList.
    /// </summary>
    public enum eDATE_KIND
    {
        UNIT,
        AREA,
        CAMERA,
        MONITOR = 3,
        RECORDER,
        BACKUPRECORDER,
    }

    /// <summary>
    /// Camera tree layouts, and the item title type that SetupItem takes.
    /// </summary>
    public enum eDRAWTYPE
    {
        LG_CAMERA_TREE_TYPE_0 = 0,
        LG_CAMERA_TREE_TYPE_1 = 1,
        LG_CAMERA_TREE_TYPE_2 = 2,
        LG_NORMAL_TYPE = 0,
    }

    public enum eDVR_SW_TYPE
    {
        TY_REC,
    }
}
