/// <summary>
/// Binds the static ServerTime members to Lua: a no-argument constructor, checkServerTime,
/// GetServerTimeReal, and the serverTime and clientTime fields, which can all be read and written.
/// The callbacks convert between Lua numbers and the C# integer and float types, and
/// toluaL_exception turns any exception into a Lua error.
/// </summary>
public class ServerTimeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ServerTime), typeof(System.Object), null);
		L.RegFunction("checkServerTime", new LuaInterface.LuaCSFunction(checkServerTime));
		L.RegFunction("GetServerTimeReal", new LuaInterface.LuaCSFunction(GetServerTimeReal));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateServerTime));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("serverTime", new LuaInterface.LuaCSFunction(get_serverTime), new LuaInterface.LuaCSFunction(set_serverTime));
		L.RegVar("clientTime", new LuaInterface.LuaCSFunction(get_clientTime), new LuaInterface.LuaCSFunction(set_clientTime));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateServerTime(System.IntPtr L)
	{
		try
		{
			// Only an empty argument list builds an instance, so ServerTime.New(1) fails with the
			// ctor error.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				ServerTime obj = new ServerTime();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: ServerTime.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int checkServerTime(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The function is static, so its argument is in slot 1. tolua_checkuint64 reads it as
			// a full 64-bit unsigned value.
			System.UInt64 arg0 = (System.UInt64)LuaInterface.LuaDLL.tolua_checkuint64(L, 1);
			ServerTime.checkServerTime(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetServerTimeReal(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.UInt32 o = ServerTime.GetServerTimeReal();
			// Any UInt32 fits exactly in a Lua number (a double), so no precision is lost.
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_serverTime(System.IntPtr L)
	{
		try
		{
			// The field is static, so no receiver slot is read.
			LuaInterface.LuaDLL.lua_pushnumber(L, ServerTime.serverTime);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_clientTime(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushnumber(L, ServerTime.clientTime);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_serverTime(System.IntPtr L)
	{
		try
		{
			// The value comes from slot 2 and is cast from double to UInt32, dropping any
			// fraction: 1700.9 becomes 1700.
			System.UInt32 arg0 = (System.UInt32)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ServerTime.serverTime = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_clientTime(System.IntPtr L)
	{
		try
		{
			// Narrowing to float keeps about seven significant digits, so 123456.789 is stored as
			// roughly 123456.79.
			System.Single arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ServerTime.clientTime = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
