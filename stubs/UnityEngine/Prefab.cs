// Stand-in for the game engine (UnityEngine): prefab assets as JSON (name, rect, active, components with field values, children).
using System;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// {"name": "List", "rect": true, "active": true, "position": [0, 0, 0],
    ///  "components": [{"type": "UnityEngine.UI.Text", "fields": {"text": "OK"}}], "children": [ ... ]}
    /// </summary>
    internal static class Prefab
    {
        internal static GameObject Parse(string json)
        {
            bool building = Engine.BuildingAssets;
            Engine.BuildingAssets = true;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return Build(doc.RootElement);
                }
            }
            finally
            {
                Engine.BuildingAssets = building;
            }
        }

        private static GameObject Build(JsonElement e)
        {
            JsonElement v;
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
            if (e.TryGetProperty("rect", out v) && v.GetBoolean())
            {
                go.AddComponent<RectTransform>();
            }
            if (e.TryGetProperty("position", out v))
            {
                go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3));
            }
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    Component c = go.AddComponent(FindType(ce.GetProperty("type").GetString()));
                    JsonElement fields;
                    if (ce.TryGetProperty("fields", out fields))
                    {
                        foreach (JsonProperty p in fields.EnumerateObject())
                        {
                            SetMember(c, p.Name, p.Value);
                        }
                    }
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement child in v.EnumerateArray())
                {
                    Build(child).transform.SetParentInternal(go.transform, false);
                }
            }
            if (e.TryGetProperty("active", out v) && !v.GetBoolean())
            {
                go.SetActive(false);
            }
            return go;
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name);
                if (t != null) return t;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type t in asm.GetTypes())
                {
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
                }
            }
            throw new ArgumentException("Unknown component type in prefab: " + name);
        }

        private static void SetMember(object target, string name, JsonElement value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo prop = target.GetType().GetProperty(name, flags);
            if (prop != null && prop.CanWrite)
            {
                prop.SetValue(target, Convert(value, prop.PropertyType));
                return;
            }
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(target, Convert(value, field.FieldType));
                    return;
                }
            }
            throw new ArgumentException("No member " + name + " on " + target.GetType().Name);
        }

        private static object Convert(JsonElement v, Type type)
        {
            if (type == typeof(Vector3))
            {
                return new Vector3(v[0].GetSingle(), v[1].GetSingle(), v.GetArrayLength() > 2 ? v[2].GetSingle() : 0);
            }
            if (type == typeof(Vector2))
            {
                return new Vector2(v[0].GetSingle(), v[1].GetSingle());
            }
            if (type == typeof(Color))
            {
                return new Color(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle(), v.GetArrayLength() > 3 ? v[3].GetSingle() : 1);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, v.ToString());
            }
            return JsonSerializer.Deserialize(v.GetRawText(), type);
        }
    }
}
