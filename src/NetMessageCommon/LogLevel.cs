namespace NetMessageCommon
{
    /// <summary>
    /// LogHelper writes a line when its level is at or above the setting, so Debug, the lowest, lets every line through.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        ErrorWithoutStack,
        Error,
    }
}
