/*
 * Matches a running process name against keyword lists loaded from the "cheat" table through
 * TData<T>, and returns the first entry that has a keyword inside the name.
 */
using System;
using System.Collections.Generic;

namespace Com.Data
{
    /// <summary>
    /// 屏蔽相关工具类
    /// </summary>
    public class TCheatTool : TData<TCheatTool>
    {
        public static readonly string fileName = "cheat";

        public string name { get; protected set; }

        public List<string> keyword { get; protected set; }

        /// <summary>
        /// 检测进程名称
        /// </summary>
        public static TCheatTool CheckIsCheatTool(string progressName)
        {
            foreach (TCheatTool data in TData<TCheatTool>.data.Values)
            {
                foreach (string str in data.keyword)
                {
                    if (progressName.IndexOf(str) > -1)
                    {
                        return data;
                    }
                }
            }

            return null;
        }
    }
}
