// Replaces the Lua binding (LuaInterface) on KeraLua: base library class UnityEngine.Component (its gameObject).
using System;

namespace LuaInterface
{
    /// <summary>
    /// Lua sees only gameObject on Component here; ToLua's generated wrap also registers transform,
    /// tag and component lookups.
    /// </summary>
    public class UnityEngine_ComponentWrap
    {
        public static void Register(LuaState L)
        {
            L.BeginClass(typeof(UnityEngine.Component), typeof(UnityEngine.Object), null);
            L.RegVar("gameObject", new LuaCSFunction(get_gameObject), null);
            L.EndClass();
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int get_gameObject(IntPtr L)
        {
            object o = null;

            try
            {
                o = ToLua.ToObject(L, 1);
                ToLua.Push(L, ((UnityEngine.Component)o).gameObject);
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index gameObject on a nil value" : e.Message);
            }
        }
    }
}
