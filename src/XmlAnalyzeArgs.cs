/*
 * Event arguments that carry one message string, fixed in the constructor and read-only
 * afterwards.
 */
using System;

namespace ASM970.control.GUI.LPanel
{
    public class XmlAnalyzeArgs : EventArgs
    {
        private string _message;  

        public string Message
        {
            get { return _message; }
        }

        public XmlAnalyzeArgs(string message)
        {
            _message = message;
        }
    }
}
