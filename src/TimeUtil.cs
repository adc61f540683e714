/*
 * Works in local time: NowDateTime reads DateTime.Now, and the double helpers store times as
 * seconds since 1970-01-01 parsed with no time zone, which Double2DateTime maps back onto the same
 * scale. Compare and both Between overloads convert doubles back to DateTime before comparing. The
 * string helpers use fixed invariant-culture formats and return MinValue when parsing fails.
 */
using System;
using System.Globalization;

public class TimeUtil
{
    public static DateTime NowDateTime()
    {
        return DateTime.Now;
    }

    //Epoch seconds
    public static double Now()
    {
        //赋值和传递时使用double，double拥有830万亿年的存储，足够使用，然后调用的时候将double转换为datetime
        //避免使用UtcNow这种方法，会和本地化有冲突，如果可能，尽量使用局部数据(各个系统根据本地数据计算，最后将时间转换为标准时间传给服务器存储，读取的过程反之)
        return DateTime2Double(NowDateTime());
    }

    public static DateTime MinValue
    {
        get
        {
            return DateTime.MinValue;
        }
    }

    /// <summary>
    /// Double类型时间比较，-1表示left小；0表示left和right相等；1表示left大
    /// </summary>
    /// <param name="leftTime"></param>
    /// <param name="rightTime"></param>
    /// <returns></returns>
    public static int Compare(double leftTime, double rightTime)
    {
        DateTime leftDate = Double2DateTime(leftTime);

        DateTime rightDate = Double2DateTime(rightTime);

        return leftDate.CompareTo(rightDate);
    }

    /// <summary>
    /// datatime转double
    /// </summary>
    /// <param name="dateTime"></param>
    public static double DateTime2Double(DateTime dateTime)
    {
        // Subtracting DateTime values ignores their Kind, so a local time minus this
        // unspecified-kind midnight gives local seconds since that date; one hour after it gives
        // 3600.
        TimeSpan ts = dateTime - DateTime.Parse("1970-01-01");

        return ts.TotalSeconds;
    }

    /// <summary>
    /// double转datetime
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static DateTime Double2DateTime(double time)
    {
        DateTime startTime = Convert.ToDateTime("1970-01-01");

        if (time == 0)
        {
            return startTime;
        }

        DateTime endTime = startTime.AddSeconds(time);

        return endTime;
    }

    /// <summary>
    /// checkTime是否在startTime和endTime之间
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <param name="checkTime"></param>
    /// <returns></returns>
    public static bool Between(double startTime, double endTime, double checkTime)
    {
        // Equal or reversed bounds are logged as an error and treated as not between.
        if (startTime >= endTime)
        {
            LogUtilServer.All.Error("endTime less than startTime");

            return false;
        }
        // Both bounds are exclusive: a checkTime equal to startTime or endTime returns false.
        if (Compare(checkTime, startTime) == 1 && Compare(checkTime, endTime) == -1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 当前时间是否在startTime和endTime之间
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <returns></returns>
    public static bool Between(double startTime, double endTime)
    {
        if (startTime >= endTime)
        {
            LogUtilServer.All.Error("endTime less than startTime");

            return false;
        }

        double checkTime = Now();
        if (Compare(checkTime, startTime) == 1 && Compare(checkTime, endTime) == -1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 因为statTime和endTime都是出自Now方法，所以两者做相减运算是安全的
    /// </summary>
    /// <param name="dateTimeBefore"></param>
    /// <param name="dateTimeAfter"></param>
    /// <returns></returns>
    public static double TimeSpanInSecond(DateTime dateTimeBefore, DateTime dateTimeAfter)
    {
        // Negative when dateTimeAfter is the earlier time; fractional seconds are kept.
        TimeSpan ts = dateTimeAfter - dateTimeBefore;
        return ts.TotalSeconds;
    }


    public static DateTime TimeAddSeconds(DateTime dateTime, double seconds)
    {
        // Converts seconds to 100 ns ticks, truncating toward zero: 1.5 seconds becomes 15,000,000
        // ticks, and anything below one tick is dropped.
        long ticks = (long)(seconds * 1000 * 10000);
        TimeSpan ts = new TimeSpan(ticks);
        DateTime dateTimeTo = dateTime + ts;
        return dateTimeTo;
    }

    //=================DataTime To String================
    public static string DateTimeToString(DateTime dateTime)
    {
        // Seven fractional digits keep full tick precision, so StringToDateTime reads back the
        // same value.
        return String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd-HH:mm:ss-fffffff}", dateTime);
    }
    public static DateTime StringToDateTime(string dateTimeString)
    {
        string[] formats = { "yyyy/MM/dd-HH:mm:ss-fffffff" };
        DateTime result;
        bool hr = DateTime.TryParseExact(dateTimeString, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        if (hr)
        {
            return result;
        }
        // Any text that does not match the exact format returns DateTime.MinValue rather than
        // throwing, so callers must check for it.
        return TimeUtil.MinValue;
    }

    //以14位数字表示yyyyMMddHHmmss
    public static string DateTimeToCompactString(DateTime dateTime)
    {
        // Drops everything below a second, so a round trip through CompactStringToDateTime
        // truncates to whole seconds.
        return String.Format(CultureInfo.InvariantCulture, "{0:yyyyMMddHHmmss}", dateTime);
    }
    public static DateTime CompactStringToDateTime(string dateTimeString)
    {
        string[] formats = { "yyyyMMddHHmmss" };
        DateTime result;
        bool hr = DateTime.TryParseExact(dateTimeString, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        if (hr)
        {
            return result;
        }
        return TimeUtil.MinValue;
    }

}
