/// <summary>
/// Registers the closed generic SingletonMonoBehaviour&lt;LuaFramework.LuaManager&gt; with Lua
/// under a flat name, because a generic type name cannot serve as a Lua identifier. It exposes the
/// static Instance and Exists as read-only values and adds an __eq handler for comparing
/// components.
/// </summary>
public class SingletonMonoBehaviour_LuaFramework_LuaManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// The third argument gives the Lua-side class name, and the base is registered as
		// MonoBehaviour.
		L.BeginClass(typeof(SingletonMonoBehaviour<LuaFramework.LuaManager>), typeof(UnityEngine.MonoBehaviour), "SingletonMonoBehaviour_LuaFramework_LuaManager");
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(get_Instance), null);
		L.RegVar("Exists", new LuaInterface.LuaCSFunction(get_Exists), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// This is UnityEngine.Object's overloaded ==, so an object whose native side was
			// destroyed compares equal to null.
			bool o = obj == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.Push(L, SingletonMonoBehaviour<LuaFramework.LuaManager>.Instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Exists(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushboolean(L, SingletonMonoBehaviour<LuaFramework.LuaManager>.Exists);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
