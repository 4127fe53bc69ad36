/*
 * Exposes the AppStart component to a Lua state through ToLua. Register opens a class table whose
 * base is MonoBehaviour, binds Lua's equality and tostring metamethods, and maps each field name
 * to a pair of static getter and setter callbacks. Each callback reads its arguments from the Lua
 * stack, reads or writes a static AppStart member, or for OnCheckUpdateOver a member of the
 * instance at stack index 1, and returns how many values it pushed. Exceptions are turned into Lua
 * errors by toluaL_exception instead of escaping into native Lua code.
 */
using System;
using LuaInterface;

public class AppStartWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass must come before the RegFunction and RegVar calls, and EndClass closes the
		// class, so new members must be registered between them.
		L.BeginClass(typeof(AppStart), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("RunMode", get_RunMode, set_RunMode);
		L.RegVar("ServerType", get_ServerType, set_ServerType);
		L.RegVar("UseAssetbundle", get_UseAssetbundle, set_UseAssetbundle);
		L.RegVar("cfg", get_cfg, set_cfg);
		L.RegVar("OnCheckUpdateOver", get_OnCheckUpdateOver, set_OnCheckUpdateOver);
		// Passing null as the setter makes IsFormalServer read-only from Lua.
		L.RegVar("IsFormalServer", get_IsFormalServer, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded equality, so a destroyed object compares
			// equal to null here, unlike a plain reference check.
			bool o = obj == arg0;
			LuaDLL.lua_pushboolean(L, o);
			// The return value is the number of results pushed, here the single boolean.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_RunMode(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushinteger(L, AppStart.RunMode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ServerType(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushinteger(L, AppStart.ServerType);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_UseAssetbundle(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, AppStart.UseAssetbundle);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_cfg(IntPtr L)
	{
		try
		{
			ToLua.PushObject(L, AppStart.cfg);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnCheckUpdateOver(IntPtr L)
	{
		object obj = null;

		try
		{
			// If index 1 holds nil, obj stays null, the cast yields null and reading the field
			// throws, so the catch reports the nil-index message instead of the raw exception
			// text.
			obj = ToLua.ToObject(L, 1);
			AppStart o = (AppStart)obj;
			System.Action ret = o.OnCheckUpdateOver;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index OnCheckUpdateOver on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsFormalServer(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, AppStart.IsFormalServer);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_RunMode(IntPtr L)
	{
		try
		{
			// luaL_checknumber raises a Lua error for a non-number, and the cast drops the
			// fraction toward zero, so assigning 2.7 stores 2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			AppStart.RunMode = arg0;
			// Setters push nothing, so they return 0.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ServerType(IntPtr L)
	{
		try
		{
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			AppStart.ServerType = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_UseAssetbundle(IntPtr L)
	{
		try
		{
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			AppStart.UseAssetbundle = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_cfg(IntPtr L)
	{
		try
		{
			UrlCfg arg0 = (UrlCfg)ToLua.CheckObject(L, 2, typeof(UrlCfg));
			AppStart.cfg = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnCheckUpdateOver(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			AppStart o = (AppStart)obj;
			System.Action arg0 = null;
			LuaTypes funcType = LuaDLL.lua_type(L, 2);

			// A Lua function is wrapped in a new System.Action through DelegateFactory, while any
			// other value must already be a System.Action object.
			if (funcType != LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action)ToLua.CheckObject(L, 2, typeof(System.Action));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			o.OnCheckUpdateOver = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index OnCheckUpdateOver on a nil value" : e.Message);
		}
	}
}
