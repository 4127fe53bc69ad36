// Replaces the Lua binding (LuaInterface) on KeraLua: argument checks and conversions between Lua values and C# objects.
using System;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public static class ToLua
    {
        /// <summary>The error a failed check throws; the wrap's catch turns it into a Lua error.</summary>
        public static LuaException ArgError(IntPtr L, int index, string expected)
        {
            object obj = ToObject(L, index);
            string got = obj != null ? obj.GetType().FullName : Lua.FromIntPtr(L).TypeName(index);
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", index, expected, got));
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = Lua.FromIntPtr(L).GetTop();
            if (n != count)
            {
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
            }
        }

        public static object ToObject(IntPtr L, int index)
        {
            return LuaState.Get(L).ToObject(L, index);
        }

        /// <summary>Nil gives null; a userdata must hold an object of the type.</summary>
        public static object CheckObject(IntPtr L, int index, Type type)
        {
            if (Lua.FromIntPtr(L).IsNil(index))
            {
                return null;
            }
            object obj = ToObject(L, index);
            if (obj == null || !type.IsInstanceOfType(obj))
            {
                throw ArgError(L, index, type.FullName);
            }
            return obj;
        }

        /// <summary>As CheckObject; a destroyed engine object gives null.</summary>
        public static object CheckUnityObject(IntPtr L, int index, Type type)
        {
            object obj = CheckObject(L, index, type);
            UnityEngine.Object uo = obj as UnityEngine.Object;
            return (object)uo != null && uo == null ? null : obj;
        }

        public static string CheckString(IntPtr L, int index)
        {
            Lua s = Lua.FromIntPtr(L);
            LuaType t = s.Type(index);
            if (t == LuaType.Nil)
            {
                return null;
            }
            if (t != LuaType.String && t != LuaType.Number)
            {
                throw ArgError(L, index, "string");
            }
            return s.ToString(index, false);
        }

        /// <summary>A Lua string gives its bytes; a userdata must hold a byte[].</summary>
        public static byte[] CheckByteBuffer(IntPtr L, int index)
        {
            Lua s = Lua.FromIntPtr(L);
            LuaType t = s.Type(index);
            if (t == LuaType.Nil)
            {
                return null;
            }
            if (t == LuaType.String)
            {
                return s.ToBuffer(index, false);
            }
            return (byte[])CheckObject(L, index, typeof(byte[]));
        }

        /// <summary>A table of strings (its array part), or a userdata holding a string[].</summary>
        public static string[] CheckStringArray(IntPtr L, int index)
        {
            Lua s = Lua.FromIntPtr(L);
            if (s.Type(index) != LuaType.Table)
            {
                return (string[])CheckObject(L, index, typeof(string[]));
            }
            int count = (int)s.RawLen(index);
            string[] array = new string[count];
            for (int i = 0; i < count; i++)
            {
                s.RawGetInteger(index, i + 1);
                array[i] = CheckString(L, s.GetTop());
                s.Pop(1);
            }
            return array;
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int index)
        {
            LuaType t = Lua.FromIntPtr(L).Type(index);
            if (t == LuaType.Nil)
            {
                return null;
            }
            if (t != LuaType.Function)
            {
                throw ArgError(L, index, "function");
            }
            return ToLuaFunction(L, index);
        }

        public static LuaTable CheckLuaTable(IntPtr L, int index)
        {
            LuaType t = Lua.FromIntPtr(L).Type(index);
            if (t == LuaType.Nil)
            {
                return null;
            }
            if (t != LuaType.Table)
            {
                throw ArgError(L, index, "table");
            }
            return new LuaTable(L, index);
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int index)
        {
            if (Lua.FromIntPtr(L).Type(index) != LuaType.Function)
            {
                return null;
            }
            return new LuaFunction(L, index);
        }

        /// <summary>Any Lua value as a C# object: number (long or double), string, bool, LuaTable, LuaFunction or the userdata's object.</summary>
        public static object ToVarObject(IntPtr L, int index)
        {
            Lua s = Lua.FromIntPtr(L);
            switch (s.Type(index))
            {
                case LuaType.Number:
                    // Integers come back as long and other numbers as double, so a caller may get
                    // either type; under ToLua on Lua 5.1 every number comes back as a double.
                    return s.IsInteger(index) ? (object)s.ToInteger(index) : s.ToNumber(index);
                case LuaType.String:
                    return s.ToString(index, false);
                case LuaType.Boolean:
                    return s.ToBoolean(index);
                case LuaType.Table:
                    return new LuaTable(L, index);
                case LuaType.Function:
                    return new LuaFunction(L, index);
                case LuaType.UserData:
                    return ToObject(L, index);
                default:
                    return null;
            }
        }

        /// <summary>A value for a parameter of the type; throws if the Lua value cannot be one.</summary>
        public static object CheckVarObject(IntPtr L, int index, Type type)
        {
            Lua s = Lua.FromIntPtr(L);
            LuaType t = s.Type(index);
            Type u = Nullable.GetUnderlyingType(type);
            bool any = type == typeof(object);

            if (t == LuaType.Nil || t == LuaType.None)
            {
                if (!type.IsValueType || u != null)
                {
                    return null;
                }
            }
            else if (t == LuaType.Number)
            {
                Type n = u ?? type;
                if (any || n.IsPrimitive && n != typeof(bool) && n != typeof(char) || n.IsEnum || n == typeof(decimal))
                {
                    return ToVarObject(L, index);
                }
            }
            else if (t == LuaType.String)
            {
                if (any || type == typeof(string))
                {
                    return s.ToString(index, false);
                }
                if (type == typeof(byte[]))
                {
                    return s.ToBuffer(index, false);
                }
            }
            else if (t == LuaType.Boolean)
            {
                if (any || (u ?? type) == typeof(bool))
                {
                    return s.ToBoolean(index);
                }
            }
            else if (t == LuaType.Table)
            {
                if (any || type == typeof(LuaTable))
                {
                    return new LuaTable(L, index);
                }
                if (type == typeof(string[]))
                {
                    return CheckStringArray(L, index);
                }
            }
            else if (t == LuaType.Function)
            {
                if (any || type == typeof(LuaFunction))
                {
                    return ToLuaFunction(L, index);
                }
                if (typeof(Delegate).IsAssignableFrom(type))
                {
                    return DelegateFactory.CreateDelegate(type, ToLuaFunction(L, index));
                }
            }
            else if (t == LuaType.UserData)
            {
                object obj = ToObject(L, index);
                if (obj != null && type.IsInstanceOfType(obj))
                {
                    return obj;
                }
            }
            throw ArgError(L, index, type.FullName);
        }

        /// <summary>
        /// Pushes any C# value: nil, boolean, integer or number, string, a byte[] as a Lua string,
        /// an enum as its number, a Lua reference as itself, a delegate made from a Lua function as
        /// that function, a destroyed engine object as nil, and any other object as its userdata.
        /// </summary>
        public static void Push(IntPtr L, object obj)
        {
            Lua s = Lua.FromIntPtr(L);
            LuaDelegate ld = obj is Delegate ? ((Delegate)obj).Target as LuaDelegate : null;

            if (obj == null || obj is UnityEngine.Object && (UnityEngine.Object)obj == null)
            {
                s.PushNil();
            }
            else if (obj is string)
            {
                s.PushString((string)obj);
            }
            else if (obj is bool)
            {
                s.PushBoolean((bool)obj);
            }
            else if (obj is Enum)
            {
                // An enum arrives in Lua as a plain integer, so it has no ToInt or other members;
                // ToLua pushes an enum as a userdata with its own metatable.
                s.PushInteger(Convert.ToInt64(obj));
            }
            else if (obj is float || obj is double || obj is decimal)
            {
                s.PushNumber(Convert.ToDouble(obj));
            }
            else if (obj is ulong)
            {
                // Above long.MaxValue the value reads as a negative integer in Lua; ToLua instead
                // pushes its own uint64 value.
                LuaDLL.tolua_pushuint64(L, (ulong)obj);
            }
            else if (obj.GetType().IsPrimitive && !(obj is char) && !(obj is IntPtr) && !(obj is UIntPtr))
            {
                // Integral values go in as Lua integers, so Lua code can tell them from floats
                // with math.type; on ToLua's Lua 5.1 every number is a double.
                s.PushInteger(Convert.ToInt64(obj));
            }
            else if (obj is byte[])
            {
                s.PushBuffer((byte[])obj);
            }
            else if (obj is LuaBaseRef)
            {
                ((LuaBaseRef)obj).Push();
            }
            else if (ld != null && ld.self == null && ((Delegate)obj).GetInvocationList().Length == 1)
            {
                ld.func.Push();
            }
            else
            {
                PushObject(L, obj);
            }
        }

        public static void PushObject(IntPtr L, object obj)
        {
            if (obj == null)
            {
                Lua.FromIntPtr(L).PushNil();
            }
            else
            {
                LuaState.Get(L).PushObject(L, obj);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            object obj = ToObject(L, 1);
            Lua.FromIntPtr(L).PushString(obj != null ? obj.ToString() : "null");
            return 1;
        }
    }
}
