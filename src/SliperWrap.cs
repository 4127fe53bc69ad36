/// <summary>
/// Lets Lua read and assign the onSlipLeft and onSlipRight callbacks of a Sliper component, and
/// build Sliper.VoidDelegate values. The setters accept either a Lua function, which
/// DelegateFactory wraps into a delegate, or an existing delegate object. The VoidDelegate function
/// creates such objects, optionally bound to a self table. __eq compares two components with
/// Unity's object equality.
/// </summary>
public class SliperWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(Sliper), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("onSlipLeft", new LuaInterface.LuaCSFunction(get_onSlipLeft), new LuaInterface.LuaCSFunction(set_onSlipLeft));
		L.RegVar("onSlipRight", new LuaInterface.LuaCSFunction(get_onSlipRight), new LuaInterface.LuaCSFunction(set_onSlipRight));
		L.RegFunction("VoidDelegate", new LuaInterface.LuaCSFunction(Sliper_VoidDelegate));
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
			// Unity's overloaded == treats a destroyed component as equal to null.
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
	static int get_onSlipLeft(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Sliper obj = (Sliper)o;
			Sliper.VoidDelegate ret = obj.onSlipLeft;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onSlipLeft on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_onSlipRight(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Sliper obj = (Sliper)o;
			Sliper.VoidDelegate ret = obj.onSlipRight;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onSlipRight on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_onSlipLeft(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Sliper obj = (Sliper)o;
			Sliper.VoidDelegate arg0 = null;
			// The type in slot 2 picks the conversion: a plain Lua function is wrapped, and
			// anything else must already be a VoidDelegate.
			LuaInterface.LuaTypes funcType2 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				// This branch takes delegate userdata, such as values built by the VoidDelegate
				// function below, and CheckObject rejects other types.
				arg0 = (Sliper.VoidDelegate)LuaInterface.ToLua.CheckObject(L, 2, typeof(Sliper.VoidDelegate));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				// DelegateFactory builds a C# delegate that calls the Lua function. Because the
				// field is assigned with =, it replaces any earlier handler instead of adding to
				// it.
				arg0 = DelegateFactory.CreateDelegate(typeof(Sliper.VoidDelegate), func) as Sliper.VoidDelegate;
			}

			obj.onSlipLeft = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onSlipLeft on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_onSlipRight(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Sliper obj = (Sliper)o;
			Sliper.VoidDelegate arg0 = null;
			LuaInterface.LuaTypes funcType2 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (Sliper.VoidDelegate)LuaInterface.ToLua.CheckObject(L, 2, typeof(Sliper.VoidDelegate));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(Sliper.VoidDelegate), func) as Sliper.VoidDelegate;
			}

			obj.onSlipRight = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onSlipRight on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Sliper_VoidDelegate(System.IntPtr L)
	{
		try
		{
			// The stack count decides the binding. Sliper.VoidDelegate(f) gives count 1 and an
			// unbound delegate. Sliper.VoidDelegate(f, t) gives count 2 and a delegate that calls
			// f with t as self.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			// Slot 1 must be a function, so a call with no arguments fails here before the count
			// is checked.
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				System.Delegate arg0 = DelegateFactory.CreateDelegate(typeof(Sliper.VoidDelegate), func);
				LuaInterface.ToLua.Push(L, arg0);
			}
			else
			{
				// Only slot 2 is read, so any arguments after the second are ignored.
				LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
				System.Delegate arg0 = DelegateFactory.CreateDelegate(typeof(Sliper.VoidDelegate), func, self);
				LuaInterface.ToLua.Push(L, arg0);
			}

			// Both branches leave exactly one delegate on the stack.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
