/*
 * Exposes csSoldierGoMgr to Lua through ToLua. Register declares the class and binds each method,
 * the constructor and three read-only values to static callbacks. Each callback reads its
 * arguments from the Lua stack, calls the C# member, pushes any result and returns how many values
 * it pushed. Exceptions are turned into Lua errors.
 */
using System;
using LuaInterface;

public class csSoldierGoMgrWrap
{
	public static void Register(LuaState L)
	{
		// The class is registered with System.Object as its base. The RegVar entries pass null
		// setters, so Lua can read them but not assign them.
		L.BeginClass(typeof(csSoldierGoMgr), typeof(System.Object));
		L.RegFunction("Start", Start);
		L.RegFunction("IsFirstSoldierOfSquad", IsFirstSoldierOfSquad);
		L.RegFunction("AddSoldierGo", AddSoldierGo);
		L.RegFunction("RecordSoldierTickPos", RecordSoldierTickPos);
		L.RegFunction("OnFixUpdated", OnFixUpdated);
		L.RegFunction("Reset", Reset);
		L.RegFunction("New", _CreatecsSoldierGoMgr);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("TOTAL_BUILDING_NUM", get_TOTAL_BUILDING_NUM, null);
		L.RegVar("SQUAD_SOLDIER_NUM", get_SQUAD_SOLDIER_NUM, null);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatecsSoldierGoMgr(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only a call with no arguments constructs; any argument raises a Lua error naming the
			// constructor.
			if (count == 0)
			{
				csSoldierGoMgr obj = new csSoldierGoMgr();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: csSoldierGoMgr.New");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start(IntPtr L)
	{
		try
		{
			// The count includes the instance itself, which is argument 1 when Lua uses a colon
			// call.
			ToLua.CheckArgsCount(L, 1);
			csSoldierGoMgr obj = (csSoldierGoMgr)ToLua.CheckObject(L, 1, typeof(csSoldierGoMgr));
			obj.Start();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsFirstSoldierOfSquad(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			csSoldierGoMgr obj = (csSoldierGoMgr)ToLua.CheckObject(L, 1, typeof(csSoldierGoMgr));
			// Lua numbers are doubles; casting one to byte drops the fraction, e.g. 3.7 becomes 3.
			byte arg0 = (byte)LuaDLL.luaL_checknumber(L, 2);
			byte arg1 = (byte)LuaDLL.luaL_checknumber(L, 3);
			byte arg2 = (byte)LuaDLL.luaL_checknumber(L, 4);
			bool o = obj.IsFirstSoldierOfSquad(arg0, arg1, arg2);
			LuaDLL.lua_pushboolean(L, o);
			// One boolean is pushed, so the return value tells Lua there is one result.
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddSoldierGo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			csSoldierGoMgr obj = (csSoldierGoMgr)ToLua.CheckObject(L, 1, typeof(csSoldierGoMgr));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			byte arg1 = (byte)LuaDLL.luaL_checknumber(L, 3);
			byte arg2 = (byte)LuaDLL.luaL_checknumber(L, 4);
			byte arg3 = (byte)LuaDLL.luaL_checknumber(L, 5);
			// The last argument must be a Lua function; CheckLuaFunction raises a Lua error
			// otherwise.
			LuaFunction arg4 = ToLua.CheckLuaFunction(L, 6);
			obj.AddSoldierGo(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RecordSoldierTickPos(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			csSoldierGoMgr obj = (csSoldierGoMgr)ToLua.CheckObject(L, 1, typeof(csSoldierGoMgr));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			byte arg1 = (byte)LuaDLL.luaL_checknumber(L, 3);
			byte arg2 = (byte)LuaDLL.luaL_checknumber(L, 4);
			byte arg3 = (byte)LuaDLL.luaL_checknumber(L, 5);
			// The sixth argument is cast to ushort instead of byte.
			ushort arg4 = (ushort)LuaDLL.luaL_checknumber(L, 6);
			obj.RecordSoldierTickPos(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFixUpdated(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			csSoldierGoMgr obj = (csSoldierGoMgr)ToLua.CheckObject(L, 1, typeof(csSoldierGoMgr));
			obj.OnFixUpdated();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Reset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			csSoldierGoMgr obj = (csSoldierGoMgr)ToLua.CheckObject(L, 1, typeof(csSoldierGoMgr));
			obj.Reset();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TOTAL_BUILDING_NUM(IntPtr L)
	{
		try
		{
			// Static constants are pushed as Lua numbers, without an instance argument.
			LuaDLL.lua_pushnumber(L, csSoldierGoMgr.TOTAL_BUILDING_NUM);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SQUAD_SOLDIER_NUM(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushnumber(L, csSoldierGoMgr.SQUAD_SOLDIER_NUM);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			// Pushes the shared instance, so Lua code reaches the same object through Instance.
			ToLua.PushObject(L, csSoldierGoMgr.Instance);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
