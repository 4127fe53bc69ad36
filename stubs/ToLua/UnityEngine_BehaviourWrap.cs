// Replaces the Lua binding (LuaInterface) on KeraLua: base library class UnityEngine.Behaviour (a link of the base chain).
namespace LuaInterface
{
    public class UnityEngine_BehaviourWrap
    {
        public static void Register(LuaState L)
        {
            L.BeginClass(typeof(UnityEngine.Behaviour), typeof(UnityEngine.Component), null);
            L.EndClass();
        }
    }
}
