// Replaces the Lua binding (LuaInterface) on KeraLua: marks a member that is not exported to Lua.
using System;

namespace LuaInterface
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NoToLuaAttribute : Attribute
    {
    }
}
