/*
 * A single shared instance, All, writes debug, info, warning and error lines. Each method formats
 * through LogHelper's Format methods and passes the line to LogFile; a null line is dropped.
 */
using System;
using NetMessageCommon;

/// <summary>
/// The library's log: formats through LogHelper and writes through its LogFile.
/// </summary>
public class LogUtilServer : LogHelper
{
    private static LogUtilServer m_all = new LogUtilServer();
    public static LogUtilServer All { get { return m_all; } }

    /// <summary>
    /// The static property hides LogHelper's instance property and reads the setting from All.
    /// </summary>
    public static new LogLevel LogLevelSetting { get { return ((LogHelper)m_all).LogLevelSetting; } }

    public void Debug(object message)
    {
        Write(Formatdebug(message));
    }

    public void Info(object message)
    {
        Write(FormatInfo(message));
    }

    public void InfoFormat(string format, params object[] args)
    {
        Write(FormatInfo(format, args));
    }

    public void Warning(object message)
    {
        Write(FormatWarning(message));
    }

    public void Error(object message)
    {
        Write(FormatError(message));
    }

    public void Error(object message, Exception exception)
    {
        // The exception is appended through its ToString, which includes its message and stack
        // trace.
        Write(FormatError(message + " " + exception));
    }

    public void ErrorFormat(string format, params object[] args)
    {
        Write(FormatError(format, args));
    }

    private void Write(string line)
    {
        if (line != null)
        {
            LogFile.Write(line);
        }
    }
}
