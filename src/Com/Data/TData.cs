/*
 * Loads static configuration tables. Each subclass of TData<T> exposes a public static fileName,
 * GetDataMap turns it into an XML path and asks TDataController to parse it, and SetData fills one
 * instance per row by reflection. The map is built on first access and cached per T, but only
 * after TDataController reports isInitedData; earlier reads get a fresh empty map that is not
 * cached. Rows are keyed by integer id and read through GetData and Contains.
 */
using System.Collections.Generic;
using System;
using System.Reflection;

namespace Com.Data
{
    /// <summary>
    /// 静态配置表
    /// </summary>
    public class TData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; protected set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }

        public string desc { get; set; }

        /// <summary>
        /// Reads the fileName field of T by reflection, and a type without that field gets an empty
        /// table. For TCheatTool, "cheat" becomes "Assets/AssetsLibrary/Data/xml/cheat.xml". A null
        /// parse result is logged and replaced with an empty map, so both branches return a
        /// dictionary.
        /// </summary>
        protected static Dictionary<int, T> GetDataMap<T>() where T : TData, new()
        {
            Type t = typeof(T);
            FieldInfo info = t.GetField("fileName");
            if (info != null)
            {
                string fileName = info.GetValue(null) as string;


                // The same "Assets/..." path as the controller's filter file; with asset bundles
                // only the name between the last slash and the extension counts.
                fileName = "Assets/AssetsLibrary/Data/xml/" + fileName + ".xml";
                var result = TDataController.Instance.FormatXmlData<T>(fileName);
                if (result == null) OutLog.Error(null, "can't find xml:" + fileName);
                return result ?? new Dictionary<int, T>();
            }
            else
            {
                return new Dictionary<int, T>();
            }
        }

        /// <summary>
        /// The property named id always takes the row key rather than a column value. Every other
        /// public property is filled only when the row has a column with the same name, converted
        /// from its string by CommonUtils.GetValue, so missing columns keep their defaults.
        /// </summary>
        public virtual void SetData(PropertyInfo[] props, KeyValuePair<int, Dictionary<string, string>> item)
        {
            foreach (PropertyInfo prop in props)
            {
                if (prop.Name == "id")
                {
                    prop.SetValue(this, item.Key, null);
                }
                else
                {
                    if (item.Value.ContainsKey(prop.Name))
                    {
                        object val = CommonUtils.GetValue(item.Value[prop.Name], prop.PropertyType);
                        prop.SetValue(this, val, null);
                    }
                }
            }
        }
    }

    public abstract class TData<T> : TData where T : TData<T>, new()
    {
        /// <summary>
        /// Each closed generic type has its own copy of this static field, so every table caches
        /// separately.
        /// </summary>
        private static Dictionary<int, T> _data;
        protected static Dictionary<int, T> data
        {
            // Once data is initialized, the first read builds and stores the map and later reads
            // reuse it. Before that, each read returns a new empty dictionary, so lookups miss
            // without caching anything.
            get { return TDataController.Instance.isInitedData ? _data ?? (_data = TData.GetDataMap<T>()) : new Dictionary<int, T>(); }
            set { _data = value; }
        }

        /// <summary>
        /// Returns null for an unknown id, and for every id before data initialization.
        /// </summary>
        public static T GetData(int id)
        {
            if (data.ContainsKey(id))
                return data[id];
            return null;
        }

        public static bool Contains(int id)
        {
            if (data == null)
            {
                OutLog.Error(null, ("TData.data is null:id=" + id));
                return false;
            }
            return data.ContainsKey(id);
        }
    }
}
