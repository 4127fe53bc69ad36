/// <summary>
/// Exposes the static Setting values to Lua. musicOn and soundOn can only be read, while
/// musicVolume, soundVolume, percent and guided can also be written. Each getter pushes the value
/// in its Lua form (boolean, number or integer). Each setter reads the new value from stack slot 2,
/// converts it to the field's C# type and stores it with no range check. New builds an instance
/// only when called with no arguments.
/// </summary>
public class SettingWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(Setting), typeof(System.Object), null);
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateSetting));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("musicOn", new LuaInterface.LuaCSFunction(get_musicOn), null);
		L.RegVar("musicVolume", new LuaInterface.LuaCSFunction(get_musicVolume), new LuaInterface.LuaCSFunction(set_musicVolume));
		L.RegVar("soundOn", new LuaInterface.LuaCSFunction(get_soundOn), null);
		L.RegVar("soundVolume", new LuaInterface.LuaCSFunction(get_soundVolume), new LuaInterface.LuaCSFunction(set_soundVolume));
		L.RegVar("percent", new LuaInterface.LuaCSFunction(get_percent), new LuaInterface.LuaCSFunction(set_percent));
		L.RegVar("guided", new LuaInterface.LuaCSFunction(get_guided), new LuaInterface.LuaCSFunction(set_guided));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateSetting(System.IntPtr L)
	{
		try
		{
			// Any argument makes the count nonzero, and the call fails with the ctor error.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				Setting obj = new Setting();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: Setting.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_musicOn(System.IntPtr L)
	{
		try
		{
			// No receiver is read because the field is static, so every caller sees the same
			// value.
			LuaInterface.LuaDLL.lua_pushboolean(L, Setting.musicOn);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_musicVolume(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushnumber(L, Setting.musicVolume);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_soundOn(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushboolean(L, Setting.soundOn);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_soundVolume(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushnumber(L, Setting.soundVolume);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_percent(System.IntPtr L)
	{
		try
		{
			// percent is an int, so it is pushed as a Lua integer rather than a float.
			LuaInterface.LuaDLL.lua_pushinteger(L, Setting.percent);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_guided(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushboolean(L, Setting.guided);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_musicVolume(System.IntPtr L)
	{
		try
		{
			// luaL_checknumber raises a Lua error if slot 2 cannot be read as a number, and the
			// resulting double is narrowed to float.
			System.Single arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			// The value is stored as given, so a volume of 1.5 or -1 passes through unchanged
			// here.
			Setting.musicVolume = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_soundVolume(System.IntPtr L)
	{
		try
		{
			System.Single arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			Setting.soundVolume = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_percent(System.IntPtr L)
	{
		try
		{
			// The cast truncates toward zero: 75.6 becomes 75 and -2.9 becomes -2.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			Setting.percent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_guided(System.IntPtr L)
	{
		try
		{
			// Slot 2 is expected to hold the new value as a Lua boolean.
			System.Boolean arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			Setting.guided = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
