// Replaces the Lua binding (LuaInterface) on KeraLua: a Lua table held by C#.
namespace LuaInterface
{
    public class LuaTable : LuaBaseRef
    {
        public LuaTable(System.IntPtr L, int index) : base(L, index)
        {
        }
    }
}
