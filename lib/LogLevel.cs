namespace ASM970.Lib.WriteLog
{
    /// <summary>
    /// Level of a log line that the panels send to the host.
    /// </summary>
    public enum LogLevel
    {
        DEBUG,
        DEBUG1,
        ERROR,
        Error,
        Verbose,
    }
}
