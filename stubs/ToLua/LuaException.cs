// Replaces the Lua binding (LuaInterface) on KeraLua: an error raised by Lua or by a failed argument check.
using System;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        public LuaException(string msg) : base(msg)
        {
        }
    }
}
