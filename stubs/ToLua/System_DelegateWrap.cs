// Replaces the Lua binding (LuaInterface) on KeraLua: base library class System.Delegate, so Lua can call a C# delegate.
using System;
using System.Reflection;

namespace LuaInterface
{
    public class System_DelegateWrap
    {
        public static void Register(LuaState L)
        {
            // Only __call and __tostring are set; ToLua's wrap also gives + and - to combine and
            // remove delegates, which this stub lacks.
            L.BeginClass(typeof(System.Delegate), typeof(System.Object), null);
            L.RegFunction("__call", new LuaCSFunction(op_Call));
            L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
            L.EndClass();
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int op_Call(IntPtr L)
        {
            try
            {
                Delegate obj = (Delegate)ToLua.CheckObject(L, 1, typeof(Delegate));
                ParameterInfo[] pars = obj.GetType().GetMethod("Invoke").GetParameters();
                ToLua.CheckArgsCount(L, pars.Length + 1);
                object[] args = new object[pars.Length];

                for (int i = 0; i < pars.Length; i++)
                {
                    args[i] = TypeChecker.ChangeType(ToLua.CheckVarObject(L, i + 2, pars[i].ParameterType), pars[i].ParameterType);
                }

                object o = obj.DynamicInvoke(args);

                if (obj.Method.ReturnType == typeof(void))
                {
                    return 0;
                }

                ToLua.Push(L, o);
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
    }
}
