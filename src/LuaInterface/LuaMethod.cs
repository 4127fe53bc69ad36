/*
 * Lets Lua call a method found by reflection. Call checks the stack size, converts each Lua
 * argument to the declared parameter type, invokes the method, then pushes the return value
 * followed by the final value of every by-ref parameter. Destroy drops the method and the stored
 * parameter types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LuaInterface
{
    public class LuaMethod
    {
        private MethodInfo method;
        private Type kclass;
        private List<Type> list = new List<Type>();
        [NoToLuaAttribute]
        public LuaMethod(MethodInfo md, Type t, Type[] types)
        {
            method = md;
            kclass = t;

            if (types != null)
            {
                list.AddRange(types);
            }
        }

        public int Call(IntPtr L)
        {
            object[] param = null;
            object obj = null;
            // Stack index 1 is never read as an argument. An instance method adds its target at
            // index 2, so a two-parameter instance method needs four stack values.
            int offset = 1;

            if (!method.IsStatic)
            {
                offset++;
                obj = ToLua.CheckObject(L, 2, kclass);
            }

            ToLua.CheckArgsCount(L, list.Count + offset);

            if (list.Count > 0)
            {
                param = new object[list.Count];
                // Arguments start at index offset. For a static method that is 2, and for an
                // instance method it is 3.
                offset++;

                for (int i = 0; i < list.Count; i++)
                {
                    bool isByRef = list[i].IsByRef;
                    // A by-ref parameter type such as int& is read from Lua as its element type
                    // int.
                    Type type = isByRef ? list[i].GetElementType() : list[i];
                    object temp = ToLua.CheckVarObject(L, i + offset, type);
                    param[i] = TypeChecker.ChangeType(temp, type);
                }
            }

            // Reflection writes ref and out results back into param, which is why the loop below
            // pushes param entries.
            object ret = method.Invoke(obj, param);
            int count = 0;

            if (method.ReturnType != typeof(void))
            {
                count++;
                ToLua.Push(L, ret);
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].IsByRef)
                {
                    count++;
                    ToLua.Push(L, param[i]);
                }
            }

            // For example, a bool-returning method with one out parameter returns 2.
            return count;
        }

        public void Destroy()
        {
            method = null;
            list.Clear();
        }
    }
}
