/*
 * Loads the shared "config.unity3d" bundle, keeps the text of each asset under its bare name,
 * installs the word filters, and then raises isInitedData so TData tables start to load.
 * FormatXmlData is the parser those tables call: it takes text from the bundle cache or from a
 * file path depending on AppStart.UseAssetbundle, parses it into integer-keyed rows and builds one
 * T per row. InitData has to finish before any table lookup returns rows. A single instance is
 * created in the static constructor and reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using System.Reflection;

namespace Com.Data
{
    /// <summary>
    /// 数据加载控制器
    /// </summary>
    public class TDataController
    {
        public static TDataController Instance { get; private set; }

        /// <summary>
        /// Asset text keyed by file name without folder or extension; static and filled by
        /// onLoadComplete.
        /// </summary>
        private static Dictionary<string, string> dataTextDic = new Dictionary<string, string>();

        private AssetBundle _assetBundle;
        public AssetBundle assetbundle { get { return _assetBundle; } set { _assetBundle = value; } }

        public bool isInitedData { get; private set; }

        static TDataController()
        {
            Instance = new TDataController();
        }


        /// <summary>
        /// The loaded bundle arrives through onLoadComplete, which does the indexing and sets
        /// isInitedData.
        /// </summary>
        public void InitData()
        {
            AssetManager.Instance.LoadAndCacheSharedAsset("config.unity3d", onLoadComplete);
        }

        private void onLoadComplete(UnityEngine.Object obj)
        {
            AssetBundle bundle = obj as AssetBundle;

            string[] assetsToLoad = bundle.GetAllAssetNames();
            for (var i = 0; i <assetsToLoad.Length; i++)
            {
                // Strips folder and extension: for "assets/data/xml/cheat.xml", t points at the
                // last slash and t2 at the dot, so Substring yields "cheat".
                int t = assetsToLoad[i].LastIndexOf('/');
                int t2 = assetsToLoad[i].LastIndexOf('.');
                string assetName = assetsToLoad[i].Substring(t + 1, t2 - t - 1);
                Debug.Log("assetName:" + assetName);
                // A later asset with the same bare name overwrites the earlier text.
                dataTextDic[assetName] = bundle.LoadAsset<TextAsset>(assetName).text;
            }

            // Bundle mode takes the filter words from the cached filter_sub text; otherwise the
            // same file is loaded from its project path.
            if (AppStart.UseAssetbundle)
            {
                // Split on commas and newlines, as the file path does.
                TFilter.SetWorldFilters(dataTextDic["filter_sub"].Split(new char[] { ',', '\n' }));
            }
            else
            {
                TextAsset tmpTextAsset = ResManager.Instance.LoadAssetAtPath("Assets/AssetsLibrary/Data/xml/filter_sub.xml", typeof(TextAsset)) as TextAsset;
                TFilter.SetWorldFilters(tmpTextAsset.text.Split(new char[] { ',', '\n' }));
            }

            // Set last, because from here TData tables load on first access instead of returning
            // empty maps.
            isInitedData = true;
            // Assigning playTime to itself runs its setter, which writes all SettingCfg switch
            // states to PlayerPrefs.
            SettingCfg.playTime = SettingCfg.playTime;
        }

        /// <summary>
        /// Builds a TSwitch from an element's children. A child whose tag equals a public property
        /// name sets that property from its text; empty text, unmatched tags and values that
        /// convert to null leave the property at its default.
        /// </summary>
        private TSwitch LoadSwitch(SecurityElement xml)
        {
            TSwitch data = new TSwitch();
            PropertyInfo[] props = typeof(TSwitch).GetProperties();
            foreach (SecurityElement dataItem in xml.Children)
            {
                foreach (PropertyInfo prop in props)
                {
                    if (prop != null && prop.Name == dataItem.Tag)
                    {
                        if (!string.IsNullOrEmpty(dataItem.Text))
                        {
                            object value = CommonUtils.GetValue(dataItem.Text, prop.PropertyType);
                            if (value != null)
                            {
                                prop.SetValue(data, value, null);
                            }
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Same matching as the overload above, after parsing the raw XML text with XMLParser.
        /// </summary>
        private TSwitch LoadSwitch(string xmlText)
        {
            SecurityElement xml = XMLParser.LoadXML(xmlText);
            TSwitch data = new TSwitch();
            PropertyInfo[] props = typeof(TSwitch).GetProperties();
            foreach (SecurityElement dataItem in xml.Children)
            {
                foreach (PropertyInfo prop in props)
                {
                    if (prop != null && prop.Name == dataItem.Tag)
                    {
                        if (!string.IsNullOrEmpty(dataItem.Text))
                        {
                            object value = CommonUtils.GetValue(dataItem.Text, prop.PropertyType);
                            if (value != null)
                            {
                                prop.SetValue(data, value, null);
                            }
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// fileName is the full "Assets/..." path. In bundle mode only its bare name is used as the
        /// cache key, and a missing key logs an error and returns an empty map.
        /// </summary>
        public Dictionary<int, T> FormatXmlData<T>(string fileName) where T : TData, new()
        {
            var data = new Dictionary<int, T>();
            //获取XML对应的二维Map
            Dictionary<int, Dictionary<string, string>> dataList;
            string text;
            if (AppStart.UseAssetbundle)
            {
                int t = fileName.LastIndexOf('/');
                // Keeps only the name between the last slash and the extension, matching the keys
                // from onLoadComplete.
                string assetName = fileName.Substring(t + 1, fileName.LastIndexOf('.') - t - 1);
                if (dataTextDic.ContainsKey(assetName))
                    text = dataTextDic[assetName];
                else
                {
                    OutLog.Error("null", "tdata not exist:" + assetName);
                    return data;
                }
                    
            }
            else
            {
                // Without bundles the file is loaded directly from its path through ResManager.
                text = (ResManager.Instance.LoadAssetAtPath(fileName, typeof(TextAsset)) as TextAsset).text;
                Debug.Log("fileName:" + fileName +"," + text);
            }   

            SecurityElement xml = XMLParser.LoadXML(text);
            // Rows come back as id, then column name, then value. The keys come from a dictionary,
            // so data.Add below cannot meet a duplicate.
            dataList = XMLParser.LoadIntMap(xml, fileName);

            //获取T上的所有属性
            PropertyInfo[] props = typeof(T).GetProperties();
            foreach (var item in dataList)
            {
                // Each row gets its own instance, filled by SetData using the property list read
                // once above.
                var newData = (T)Activator.CreateInstance(typeof(T));
                //把数据塞到数据类里面去
                newData.SetData(props, item);
                data.Add(item.Key, newData);
            }
            return data;
        }
    }
}
