// Replaces the Lua binding (LuaInterface) on KeraLua: the lua_*, luaL_* and tolua_* calls the wraps make.
using System;
using System.Reflection;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// The check functions throw a LuaException instead of raising a Lua error, so no long jump
    /// crosses managed frames; the wrap's catch hands the message to toluaL_exception.
    /// </summary>
    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return Lua.FromIntPtr(L).GetTop();
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)Lua.FromIntPtr(L).Type(index);
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            Lua.FromIntPtr(L).PushBoolean(value);
        }

        public static void lua_pushinteger(IntPtr L, long value)
        {
            Lua.FromIntPtr(L).PushInteger(value);
        }

        public static void lua_pushnumber(IntPtr L, double value)
        {
            Lua.FromIntPtr(L).PushNumber(value);
        }

        public static void lua_pushstring(IntPtr L, string value)
        {
            Lua s = Lua.FromIntPtr(L);
            if (value == null)
            {
                s.PushNil();
            }
            else
            {
                s.PushString(value);
            }
        }

        public static double luaL_checknumber(IntPtr L, int index)
        {
            Lua s = Lua.FromIntPtr(L);
            if (!s.IsNumber(index))
            {
                throw ToLua.ArgError(L, index, "number");
            }
            return s.ToNumber(index);
        }

        public static bool luaL_checkboolean(IntPtr L, int index)
        {
            Lua s = Lua.FromIntPtr(L);
            if (s.Type(index) != LuaType.Boolean)
            {
                throw ToLua.ArgError(L, index, "boolean");
            }
            return s.ToBoolean(index);
        }

        /// <summary>Lua 5.4 integers are 64 bits: a uint64 travels as an integer holding the same bits.</summary>
        public static void tolua_pushuint64(IntPtr L, ulong value)
        {
            Lua.FromIntPtr(L).PushInteger(unchecked((long)value));
        }

        public static ulong tolua_checkuint64(IntPtr L, int index)
        {
            Lua s = Lua.FromIntPtr(L);
            if (s.IsInteger(index))
            {
                return unchecked((ulong)s.ToInteger(index));
            }
            if (s.Type(index) == LuaType.Number)
            {
                return (ulong)s.ToNumber(index);
            }
            ulong value;
            if (s.Type(index) == LuaType.String && ulong.TryParse(s.ToString(index, false), out value))
            {
                return value;
            }
            throw ToLua.ArgError(L, index, "uint64");
        }

        /// <summary>Hands an error back to Lua: the sentinel and the message, which the Lua wrapper raises.</summary>
        public static int luaL_throw(IntPtr L, string msg)
        {
            Lua s = Lua.FromIntPtr(L);
            s.CheckStack(2);
            s.GetField(LuaRegistry.Index, "tolua_err");
            s.PushString(msg);
            return 2;
        }

        public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return luaL_throw(L, msg ?? e.Message);
        }
    }
}
