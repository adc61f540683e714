/*
 * Static helpers: a DNS lookup that returns an empty array instead of throwing, and a one-line
 * dump of an object's public properties, which NetMessage.ToStringDetail uses.
 */
using System;
using System.Net;
using System.Reflection;

public class CommonUtil
{
    /// <summary>
    /// The addresses of a host name or IP text; empty when it doesn't resolve.
    /// </summary>
    public static IPAddress[] GetHostAddresses(string hostNameOrAddress)
    {
        try
        {
            return Dns.GetHostAddresses(hostNameOrAddress);
        }
        catch (Exception)
        {
            return new IPAddress[0];
        }
    }

    public static string GetObjectPropertyValueToString(object obj)
    {
        if (obj == null)
        {
            return ToStringWithNull(obj);
        }
        // The result looks like "[TypeName A = 1 B = null ]".
        string str = "[" + obj.GetType().Name;
        foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            // Indexers are skipped, because GetValue without index arguments can't read them.
            if (property.GetIndexParameters().Length == 0)
            {
                str += " " + property.Name + " = " + ToStringWithNull(property.GetValue(obj));
            }
        }
        return str + " ]";
    }

    public static string ToStringWithNull(object obj)
    {
        return obj == null ? "null" : obj.ToString();
    }
}
