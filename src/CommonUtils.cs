using System;
using System.Collections.Generic;

/// <summary>
/// 通用工具
/// </summary>
public class CommonUtils
{
    /// <summary>
    /// A byte count for display: 512 gives "512B", 1536 gives "1.50KB", 3145728 gives "3.00MB".
    /// </summary>
    public static string GetFlow(long bytes)
    {
        if (bytes < 1024)
        {
            return bytes + "B";
        }
        if (bytes < 1024 * 1024)
        {
            return (bytes / 1024f).ToString("F2") + "KB";
        }
        return (bytes / 1024f / 1024f).ToString("F2") + "MB";
    }

    /// <summary>
    /// Table text to a property's type. Lists are comma-separated; a bool is "1" or "true".
    /// </summary>
    public static object GetValue(string value, Type type)
    {
        if (type == typeof(string))
        {
            return value;
        }
        if (type == typeof(bool))
        {
            return value.Trim() == "1" || value.Trim().ToLower() == "true";
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, value.Trim());
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type itemType = type.GetGenericArguments()[0];
            System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
            foreach (string item in value.Split(','))
            {
                if (item.Trim().Length > 0)
                {
                    list.Add(GetValue(item.Trim(), itemType));
                }
            }
            return list;
        }
        return Convert.ChangeType(value.Trim(), type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Replaces the first targetStr found at or after beginIndex.
    /// </summary>
    public static string ReplaceFirst(string sourceStr, string targetStr, string repalceStr, int beginIndex)
    {
        int index = sourceStr.IndexOf(targetStr, beginIndex, StringComparison.Ordinal);
        if (index < 0)
        {
            return sourceStr;
        }
        return sourceStr.Substring(0, index) + repalceStr + sourceStr.Substring(index + targetStr.Length);
    }

    /// <summary>
    /// Seconds as hours:minutes:seconds, 3725 gives "01:02:05".
    /// </summary>
    public static string GetTimeForHMS(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
