/// <summary>
/// Exposes Com.Data.TFilter's static text-filter methods to Lua. Register opens a class table whose
/// base is object, binds each Lua name to a callback, and then closes the table. Each callback
/// checks and reads its arguments from the Lua stack, calls the matching static method, and pushes
/// any result. It returns the number of values it pushed. A .NET exception thrown inside a callback
/// is caught and passed to toluaL_exception, so Lua receives it as an error.
/// </summary>
public class Com_Data_TFilterWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass opens the class table, and EndClass closes it. Every RegFunction call must
		// sit between the two so that its name lands in this class.
		L.BeginClass(typeof(Com.Data.TFilter), typeof(object), null);
		L.RegFunction("SetWorldFilters", new LuaInterface.LuaCSFunction(SetWorldFilters));
		L.RegFunction("IsLegalText", new LuaInterface.LuaCSFunction(IsLegalText));
		L.RegFunction("IsContainFilterWord", new LuaInterface.LuaCSFunction(IsContainFilterWord));
		L.RegFunction("GetFilterWord", new LuaInterface.LuaCSFunction(GetFilterWord));
		L.RegFunction("TextFilter", new LuaInterface.LuaCSFunction(TextFilter));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateCom_Data_TFilter));
		// __tostring reuses the shared ToLua helper instead of a wrapper of its own.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native-to-managed callback, which ahead-of-time compiled
	/// platforms need before Lua can call into it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateCom_Data_TFilter(System.IntPtr L)
	{
		try
		{
			// lua_gettop returns the number of arguments. New accepts only zero, and any other
			// count raises a Lua error that names the constructor.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				Com.Data.TFilter obj = new Com.Data.TFilter();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: Com.Data.TFilter.New");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetWorldFilters(System.IntPtr L)
	{
		try
		{
			// The methods are static, so Lua must call them with a dot, as in
			// TFilter.SetWorldFilters(list). A colon call adds the class as an extra argument,
			// which fails this count check.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// A value at index 1 that cannot convert to string[] throws here, and the catch below
			// reports it to Lua.
			string[] arg0 = LuaInterface.ToLua.CheckStringArray(L, 1);
			Com.Data.TFilter.SetWorldFilters(arg0);
			// Nothing is pushed, so returning 0 gives the Lua caller no return values.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int IsLegalText(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			bool o = Com.Data.TFilter.IsLegalText(arg0);
			// Returning 1 tells Lua that exactly one value, this boolean, is on the stack as the
			// result.
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int IsContainFilterWord(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			bool o = Com.Data.TFilter.IsContainFilterWord(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetFilterWord(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string o = Com.Data.TFilter.GetFilterWord(arg0);
			// The filter result goes back to Lua as a string, and the count of 1 matches that
			// single push.
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int TextFilter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// TextFilter's output replaces nothing in Lua; the caller receives it as a new string
			// value.
			string o = Com.Data.TFilter.TextFilter(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
