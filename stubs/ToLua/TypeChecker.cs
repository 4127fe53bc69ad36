// Replaces the Lua binding (LuaInterface) on KeraLua: converts a value read from Lua to a parameter's type.
using System;

namespace LuaInterface
{
    public static class TypeChecker
    {
        /// <summary>Numbers become the integral, floating or enum type (a fraction is dropped toward zero); others pass as they are.</summary>
        public static object ChangeType(object obj, Type t)
        {
            if (obj == null || t.IsInstanceOfType(obj))
            {
                return obj;
            }
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (obj is double && t != typeof(float) && t != typeof(double) && t != typeof(decimal))
            {
                obj = Math.Truncate((double)obj);
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, Convert.ToInt64(obj));
            }
            return Convert.ChangeType(obj, t);
        }
    }
}
