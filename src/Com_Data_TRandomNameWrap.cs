/// <summary>
/// Binds Com.Data.TRandomName to Lua, with TData&lt;TRandomName&gt; as its Lua base. Four static
/// methods are exposed: PrintValidName, IsRandomLibName, CheckFilter and GetRandomName. Read-only
/// access is given to the static fileName and the instance fields lib1 and lib2. The static
/// callbacks follow a fixed pattern: check the argument count, call the method, push the result if
/// there is one. The instance getters read the receiver from stack index 1 and report a nil
/// receiver with an "attempt to index" message instead of the raw .NET error.
/// </summary>
public class Com_Data_TRandomNameWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Naming the base type lets Lua fall back to TData<TRandomName> for members not registered
		// on this class.
		L.BeginClass(typeof(Com.Data.TRandomName), typeof(Com.Data.TData<Com.Data.TRandomName>), null);
		L.RegFunction("PrintValidName", new LuaInterface.LuaCSFunction(PrintValidName));
		L.RegFunction("IsRandomLibName", new LuaInterface.LuaCSFunction(IsRandomLibName));
		L.RegFunction("CheckFilter", new LuaInterface.LuaCSFunction(CheckFilter));
		L.RegFunction("GetRandomName", new LuaInterface.LuaCSFunction(GetRandomName));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateCom_Data_TRandomName));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// Passing null as the setter makes each field read-only from Lua. fileName is static,
		// while lib1 and lib2 need an instance.
		L.RegVar("fileName", new LuaInterface.LuaCSFunction(get_fileName), null);
		L.RegVar("lib1", new LuaInterface.LuaCSFunction(get_lib1), null);
		L.RegVar("lib2", new LuaInterface.LuaCSFunction(get_lib2), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateCom_Data_TRandomName(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				Com.Data.TRandomName obj = new Com.Data.TRandomName();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: Com.Data.TRandomName.New");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PrintValidName(System.IntPtr L)
	{
		try
		{
			// PrintValidName takes no arguments, so any argument passed from Lua fails this check.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			Com.Data.TRandomName.PrintValidName();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int IsRandomLibName(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			bool o = Com.Data.TRandomName.IsRandomLibName(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CheckFilter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// CheckFilter returns nothing, so the callback pushes nothing and returns 0.
			Com.Data.TRandomName.CheckFilter();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetRandomName(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// The generated name is pushed as one Lua string.
			string o = Com.Data.TRandomName.GetRandomName();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_fileName(System.IntPtr L)
	{
		try
		{
			// fileName is static, so this getter never reads the receiver at stack index 1.
			LuaInterface.LuaDLL.lua_pushstring(L, Com.Data.TRandomName.fileName);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_lib1(System.IntPtr L)
	{
		// o is declared outside the try so the catch can tell a nil receiver from other failures.
		// If ToObject yields null, the cast succeeds and reading lib1 throws. The catch then sees
		// o == null and reports indexing a nil value; otherwise it passes on the exception's own
		// message.
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			// A receiver of another type makes this cast throw. Because o is not null in that
			// case, the error carries the cast exception's message.
			Com.Data.TRandomName obj = (Com.Data.TRandomName)o;
			string ret = obj.lib1;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lib1 on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_lib2(System.IntPtr L)
	{
		object o = null;

		try
		{
			// This getter repeats the lib1 pattern, including the nil-receiver message.
			o = LuaInterface.ToLua.ToObject(L, 1);
			Com.Data.TRandomName obj = (Com.Data.TRandomName)o;
			string ret = obj.lib2;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lib2 on a nil value" : e.Message);
		}
	}
}
