// Replaces the Lua binding (LuaInterface) on KeraLua: a Lua function that C# can call.
using System;
using KeraLua;

namespace LuaInterface
{
    public class LuaFunction : LuaBaseRef
    {
        public LuaFunction(System.IntPtr L, int index) : base(L, index)
        {
        }

        /// <summary>Calls the function with the arguments pushed as ToLua.Push does; returns its results. A Lua error throws LuaException.</summary>
        public object[] Call(params object[] args)
        {
            Push();
            return state.CallResults(Lua.FromIntPtr(state.L).GetTop() - 1, args);
        }
    }
}
