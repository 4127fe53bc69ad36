using UnityEngine;
using System.Text;

public class StringUtils
{
    /// <summary>
    /// One builder is shared by every call. AppendString clears it first, so each result holds only
    /// that call's arguments, and ToString copies the text out before the next call reuses the
    /// builder.
    /// </summary>
    private static StringBuilder sb = new StringBuilder();

    /// <summary>
    /// 是否是空字符串
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public static bool isEmpty(string param)
    {
        // A null string returns true before Trim is reached. Whitespace-only strings also count as
        // empty.
        return param == null || param.Trim().Length <= 0;
    }

    /// <summary>
    /// 拼接字符串
    /// </summary>
    /// <param name="strs"></param>
    /// <returns></returns>
    public static string AppendString(params string[] strs)
    {
        // Clears whatever the previous AppendString call left in the shared builder.
        sb.Length = 0;
        for (int i = 0; i < strs.Length; i++)
        {
            sb.Append(strs[i]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 一般替换(替换一次)
    /// </summary>
    /// <param name="sourceStr">源字符串</param>
    /// <param name="targetStr">目标字符串</param>
    /// <param name="repalceStr">替换字符串</param>
    /// <param name="beginIndex">开始替换的位置,从左往右，0开始</param>
    /// <returns></returns>
    public static string ReplaceFirst(string sourceStr, string targetStr, string repalceStr, int beginIndex)
    {
        return CommonUtils.ReplaceFirst(sourceStr, targetStr, repalceStr, beginIndex);
    }


    /// <summary>
    /// 插入字符
    /// </summary>
    /// <param name="sourceStr">源字符串</param>
    /// <param name="targetStr">目标字符串</param>
    /// <param name="beginIndex">开始插入位置</param>
    /// <returns></returns>
    public static string Insert(string sourceStr, string targetStr, int beginIndex)
    {
        return sourceStr.Insert(beginIndex, targetStr);
    }


    /// <summary>
    /// 返回string的长度
    /// </summary>
    /// <param name="sourceStr"></param>
    /// <returns></returns>
    public static int Length(string sourceStr)
    {
        return sourceStr.Length;
    }


    /// <summary>
    /// 截取字符串
    /// </summary>
    /// <param name="sourceStr"></param>
    /// <param name="beginIndex">开始位置</param>
    /// <param name="endIndex">结束位置，默认截到最后</param>
    /// <returns></returns>
    public static string Substring(string sourceStr, int beginIndex = 0, int endIndex = -1)
    {
        if (endIndex < 0)
        {
            return sourceStr.Substring(beginIndex);
        }
        // The end position is not included: ("abcdef", 2, 4) returns "cd".
        return sourceStr.Substring(beginIndex, endIndex - beginIndex);
    }

    /// <summary>
    ///获取第index个字符
    /// </summary>
    /// <param name="sourceStr"></param>
    /// <param name="index">下标</param>
    /// <returns></returns>
    public static char CharAtIndex(string sourceStr, int index)
    {
        // An index past the end returns the character '0' instead of throwing. A negative index
        // still throws.
        if (index >= sourceStr.Length)
        {
            return '0';
        }
        return sourceStr[index];
    }
}
