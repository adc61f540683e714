/*
 * Builds log lines for one module. SetLogLevel stores a threshold, and each Format method checks
 * its own level against it through fitLevel. A line that passes starts with a local time stamp,
 * the gap in milliseconds since the previous stamp and the managed thread id; a line that is
 * filtered out comes back as null. Init records the base path and module name and hands them to a
 * fresh LogFile, which the LogFile property exposes. The Format methods only build strings and
 * write nothing themselves.
 */
using System;
using System.Diagnostics;
using NetMessageCommon;

public class LogHelper
{
    /// <summary>
    /// Init replaces this instance, so it is only seen if LogFile is read before Init runs.
    /// </summary>
    LogFile m_logFile = new LogFile();

    /// <summary>
    /// Until SetLogLevel is called this holds the enum's default value.
    /// </summary>
    LogLevel m_logLevelSetting;
    public LogLevel LogLevelSetting
    {
        get { return m_logLevelSetting; }
    }

    string m_logFileBasePath;
    public string LogFileBasePath
    {
        get { return m_logFileBasePath; }
    }

    string m_moduleName;
    public string ModuleName
    {
        get { return m_moduleName; }
    }

    public LogFile LogFile
    {
        get { return m_logFile; }
    }

    DateTime m_lastLogTime;

    public void Init(string logFileBasePath, string moduleName, bool timeStampOnlyDate)
    {
        m_logFileBasePath = logFileBasePath;
        m_moduleName = moduleName;
        m_logFile = new LogFile();
        m_logFile.Init(LogFileBasePath, ModuleName, timeStampOnlyDate);
    }

    public void SetLogLevel(LogLevel logLevelSetting)
    {
        m_logLevelSetting = logLevelSetting;
    }

    /// <summary>
    /// Compares by the enum's underlying order: a message passes when its level is equal to or
    /// greater than the setting, so raising the setting silences the lower levels.
    /// </summary>
    protected bool fitLevel(LogLevel logLevel)
    {
        if (LogLevelSetting <= logLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Updates m_lastLogTime as a side effect, so every formatted line on this instance, from any
    /// thread, measures its gap from the line before it. The first call measures from
    /// DateTime.MinValue and shows a very large gap.
    /// </summary>
    string GetTimeStamp()
    {
        DateTime now = TimeUtil.NowDateTime().ToLocalTime();
        //捕获时间差异，如果调试到了，可以发现后台调用删档需要100ms左右。。不仅仅这个操作，其他操作比如sql Execute等底层操作都会有所影响，需要关心一下，移除不必要的操作
        long delta = (now - m_lastLogTime).Ticks;
        m_lastLogTime = now;
        // Ticks are 100 ns, so dividing by 10000 gives milliseconds: a gap of 1,234,567 ticks
        // prints as 123.4567, right-aligned in ten characters.
        return String.Format("{0:yyyy/MM/dd-HH:mm:ss-fffffff}", m_lastLogTime) + " " + string.Format("{0,10}", delta / 10000f);
    }

    // Debug has highest priority 优先级最高
    public string Formatdebug(Object message)
    {
        if (fitLevel(LogLevel.Debug))
        {
            return "[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t" + message;
        }
        return null;
    }

    public string Formatdebug(Object message, params object[] args)
    {
        if (fitLevel(LogLevel.Debug))
        {
            // message.ToString() becomes the format string, so a null message throws and any
            // braces in it must match args.
            return "[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t" + string.Format(message.ToString(), args);
        }
        return null;
    }

    public string FormatInfo(Object message)
    {
        if (fitLevel(LogLevel.Info))
        {
            return "[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t" + message;
        }
        return null;
    }

    public string FormatInfo(Object message, params object[] args)
    {
        if (fitLevel(LogLevel.Info))
        {
            return "[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t" + string.Format(message.ToString(), args);
        }
        return null;
    }


    public string FormatErrorWithoutStack(Object message)
    {
        if (fitLevel(LogLevel.ErrorWithoutStack))
        {
            // Wraps the line in a color rich-text tag and adds no stack trace.
            return "<color=#FFFF00>[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t[ERROR]  " + message + "</color>";
        }
        return null;
    }

    public string FormatErrorWithoutStack(Object message, params object[] args)
    {
        if (fitLevel(LogLevel.ErrorWithoutStack))
        {
            string formatString = "[ERROR]  " + message.ToString();
            return "<color=#FFFF00>[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t" + string.Format(formatString, args) + "</color>";
        }
        return null;
    }

    public string FormatError(Object message)
    {
        if (fitLevel(LogLevel.Error))
        {
            // Passing true asks for file names and line numbers where debug symbols allow; the
            // trace goes on a new line after the message.
            StackTrace st = new StackTrace(true);
            message = message + "\n";
            message = message + st.ToString();
            return "[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t[ERROR]  " + message;
        }
        return null;
    }

    public string FormatError(Object message, params object[] args)
    {
        if (fitLevel(LogLevel.Error))
        {
            // Unlike the single-argument overload, this one appends no stack trace.
            string formatString = "[ERROR]  " + message.ToString();
            return "[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t" + string.Format(formatString, args);
        }
        return null;
    }


    public string FormatWarning(Object message)
    {
        if (fitLevel(LogLevel.Warning))
        {
            return "[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t[WARNING]  " + message;
        }
        return null;
    }

    public string FormatWarning(Object message, params object[] args)
    {
        if (fitLevel(LogLevel.Warning))
        {
            string formatString = "[WARNING]  " + message.ToString();
            return "[" + GetTimeStamp() + "] [" + GetCurrentThreadId() + "]\t" + string.Format(formatString, args);
        }
        return null;
    }

    private int GetCurrentThreadId()
    {
        return System.Threading.Thread.CurrentThread.ManagedThreadId;
    }
}
