// Replaces the Lua binding (LuaInterface) on KeraLua: base library class UnityEngine.MonoBehaviour (a link of the base chain).
namespace LuaInterface
{
    public class UnityEngine_MonoBehaviourWrap
    {
        public static void Register(LuaState L)
        {
            L.BeginClass(typeof(UnityEngine.MonoBehaviour), typeof(UnityEngine.Behaviour), null);
            L.EndClass();
        }
    }
}
