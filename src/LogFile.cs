using System;
using System.IO;

/// <summary>
/// Where LogHelper's lines go: the console until Init names a file, then that file.
/// </summary>
public class LogFile
{
    private StreamWriter m_writer;

    /// <summary>
    /// The file is basePath/moduleName_yyyyMMdd.log, or with the time too when timeStampOnlyDate is false.
    /// </summary>
    public void Init(string basePath, string moduleName, bool timeStampOnlyDate)
    {
        string timeStamp = timeStampOnlyDate ? string.Format("{0:yyyyMMdd}", TimeUtil.NowDateTime()) : TimeUtil.DateTimeToCompactString(TimeUtil.NowDateTime());
        Directory.CreateDirectory(basePath);
        lock (this)
        {
            m_writer = new StreamWriter(Path.Combine(basePath, moduleName + "_" + timeStamp + ".log"), true);
            m_writer.AutoFlush = true;
        }
    }

    public void Write(string line)
    {
        lock (this)
        {
            if (m_writer == null)
            {
                Console.WriteLine(line);
            }
            else
            {
                m_writer.WriteLine(line);
            }
        }
    }
}
