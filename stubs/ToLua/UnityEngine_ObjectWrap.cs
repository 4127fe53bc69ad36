// Replaces the Lua binding (LuaInterface) on KeraLua: base library class UnityEngine.Object (equality with engine rules, name).
using System;

namespace LuaInterface
{
    /// <summary>
    /// Lua sees only equality, string conversion and name on engine objects here, whereas ToLua's
    /// generated wrap for this class also registers instantiation, destruction, finding and other
    /// members.
    /// </summary>
    public class UnityEngine_ObjectWrap
    {
        public static void Register(LuaState L)
        {
            L.BeginClass(typeof(UnityEngine.Object), typeof(System.Object), null);
            L.RegFunction("__eq", new LuaCSFunction(op_Equality));
            L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
            L.RegVar("name", new LuaCSFunction(get_name), new LuaCSFunction(set_name));
            L.EndClass();
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int op_Equality(IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 2);
                UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
                UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
                LuaDLL.lua_pushboolean(L, arg0 == arg1);
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int get_name(IntPtr L)
        {
            object o = null;

            try
            {
                o = ToLua.ToObject(L, 1);
                LuaDLL.lua_pushstring(L, ((UnityEngine.Object)o).name);
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index name on a nil value" : e.Message);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int set_name(IntPtr L)
        {
            object o = null;

            try
            {
                o = ToLua.ToObject(L, 1);
                ((UnityEngine.Object)o).name = ToLua.CheckString(L, 2);
                return 0;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index name on a nil value" : e.Message);
            }
        }
    }
}
