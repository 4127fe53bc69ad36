/*
 * Global static debug switches; of the three, only the statistics flag starts on.
 */
using UnityEngine;

public class DebugUtils
{
    //打印每秒收发流量统计
    public static bool DEBUG_OPEN_STAT = true;

    //输出收包内容
    public static bool DEBUG_OUTPUT_MSG = false;
    //延迟模拟
    public static bool DEBUG_OPEN_DELAY = false;
}
