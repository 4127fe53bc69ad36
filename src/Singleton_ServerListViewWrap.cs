/// <summary>
/// Makes Singleton&lt;ServerListView&gt;.Instance reachable from Lua under the flat name
/// Singleton_ServerListView. Instance is a read-only static value, and its getter pushes whatever
/// that property returns as a plain object.
/// </summary>
public class Singleton_ServerListViewWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(Singleton<ServerListView>), typeof(System.Object), "Singleton_ServerListView");
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.PushObject(L, Singleton<ServerListView>.Instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
