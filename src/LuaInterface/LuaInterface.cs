/*
 * Enums, delegates and flag constants for the Lua bridge: event operations, native function and
 * hook signatures that take a raw state pointer, garbage collector options numbered 0 to 7, thread
 * status codes, Lua value types and a list of Unity value types.
 */
namespace LuaInterface
{
    using System;
    using UnityEngine;

    public enum EventOp
    {
        None,
        Add,
        Sub
    }

    public delegate int LuaCSFunction(IntPtr luaState);

    public enum LuaGCOptions
    {
        LUA_GCSTOP,
        LUA_GCRESTART,
        LUA_GCCOLLECT,
        LUA_GCCOUNT,
        LUA_GCCOUNTB,
        LUA_GCSTEP,
        LUA_GCSETPAUSE,
        LUA_GCSETSTEPMUL 
    }

    public delegate void LuaHook(IntPtr L, ref Lua_Debug ar);

    public enum LuaThreadStatus
    {
        /// <summary>
        /// Status codes start at 1; zero has no member here.
        /// </summary>
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5
    }

    public enum LuaTypes
    {
        /// <summary>
        /// LUA_TNONE sits at -1, so LUA_TNIL takes 0 and the rest follow in order up to LUA_TTHREAD
        /// at 8.
        /// </summary>
        LUA_TNONE = -1,
        LUA_TNIL,
        LUA_TBOOLEAN,
        LUA_TLIGHTUSERDATA,
        LUA_TNUMBER,
        LUA_TSTRING,
        LUA_TTABLE,
        LUA_TFUNCTION,
        LUA_TUSERDATA,
        LUA_TTHREAD
    }

    public enum LuaValueType
    {
        None,
        Vector3,
        Quaternion,
        Vector2,
        Color,
        Vector4,
        Ray,
        Bounds,
        Touch,
        LayerMask,
        RaycastHit
    }

    public static class ToLuaFlags
    {
        /// <summary>
        /// The two flags are separate bits, 1 and 2, so they can be combined with bitwise OR.
        /// </summary>
        public const int INDEX_ERROR = 1;
        public const int USE_INT64 = 2;
    }
}
