/// <summary>
/// Exposes ServerListView to Lua with its BaseView&lt;ServerListView&gt; base. Register binds a
/// constructor, the StartContentOnly method, three read-write UI fields and five read-only fields,
/// each to a static callback below. Every callback takes the Lua state pointer, reads its arguments
/// from the Lua stack, works on the C# object and returns the number of values it pushed.
/// Exceptions are caught and passed to toluaL_exception so they reach Lua as Lua errors rather than
/// escaping into native code. The registrations have to sit between BeginClass and EndClass so they
/// attach to this class.
/// </summary>
public class ServerListViewWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ServerListView), typeof(BaseView<ServerListView>), null);
		L.RegFunction("StartContentOnly", new LuaInterface.LuaCSFunction(StartContentOnly));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateServerListView));
		// Routes Lua's tostring on a view through the shared ToLua helper.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("inputText", new LuaInterface.LuaCSFunction(get_inputText), new LuaInterface.LuaCSFunction(set_inputText));
		L.RegVar("serverList", new LuaInterface.LuaCSFunction(get_serverList), new LuaInterface.LuaCSFunction(set_serverList));
		L.RegVar("startButton", new LuaInterface.LuaCSFunction(get_startButton), new LuaInterface.LuaCSFunction(set_startButton));
		// A null setter makes these five fields readable but not assignable from Lua, so only the
		// three UI references above can be replaced.
		L.RegVar("prefabName", new LuaInterface.LuaCSFunction(get_prefabName), null);
		L.RegVar("viewType", new LuaInterface.LuaCSFunction(get_viewType), null);
		L.RegVar("isFullUI", new LuaInterface.LuaCSFunction(get_isFullUI), null);
		L.RegVar("isNeedShowBg", new LuaInterface.LuaCSFunction(get_isNeedShowBg), null);
		L.RegVar("layer", new LuaInterface.LuaCSFunction(get_layer), null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native callback so it can be handed to Lua under
	/// ahead-of-time compilation.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateServerListView(System.IntPtr L)
	{
		try
		{
			// New takes no arguments. ServerListView.New() has a stack count of 0 and builds an
			// instance. Any argument makes the count nonzero and raises a Lua error.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				ServerListView obj = new ServerListView();
				// PushObject hands the new instance to Lua, and returning 1 tells Lua that one
				// result is on the stack.
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: ServerListView.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StartContentOnly(System.IntPtr L)
	{
		try
		{
			// Slot 1 is the receiver from obj:StartContentOnly(). CheckArgsCount rejects extra
			// arguments, and CheckObject rejects a value that is not a ServerListView.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ServerListView obj = (ServerListView)LuaInterface.ToLua.CheckObject(L, 1, typeof(ServerListView));
			obj.StartContentOnly();
			// Nothing is pushed back because the call only acts on the view itself.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_inputText(System.IntPtr L)
	{
		// o is declared outside the try so the catch can tell a nil receiver from other failures
		// and give Lua a clearer message.
		object o = null;

		try
		{
			// ToObject does no type check, so a wrong type fails at the cast below and is reported
			// with that exception's own message.
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			UnityEngine.UI.InputField ret = obj.inputText;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// If slot 1 held nil, o stays null and the field read throws. Lua then sees "attempt
			// to index inputText on a nil value" instead of a null-reference message.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index inputText on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_serverList(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			UnityEngine.UI.Dropdown ret = obj.serverList;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index serverList on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_startButton(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			MyButton ret = obj.startButton;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index startButton on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_prefabName(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			System.String ret = obj.prefabName;
			// The string goes through lua_pushstring, so Lua receives a plain Lua string.
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index prefabName on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_viewType(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			ViewType ret = obj.viewType;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index viewType on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_isFullUI(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			System.Boolean ret = obj.isFullUI;
			// Booleans go straight onto the stack as Lua booleans.
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isFullUI on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_isNeedShowBg(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			System.Boolean ret = obj.isNeedShowBg;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isNeedShowBg on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_layer(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			UnityEngine.Transform ret = obj.layer;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index layer on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_inputText(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			// The new value sits in slot 2, after the receiver. CheckUnityObject raises an error
			// if it is not an InputField.
			UnityEngine.UI.InputField arg0 = (UnityEngine.UI.InputField)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.UI.InputField));
			obj.inputText = arg0;
			// Setters push nothing, so they return 0.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index inputText on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_serverList(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			UnityEngine.UI.Dropdown arg0 = (UnityEngine.UI.Dropdown)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.UI.Dropdown));
			obj.serverList = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index serverList on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_startButton(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ServerListView obj = (ServerListView)o;
			// MyButton gets the same Unity-object type check as the InputField and Dropdown
			// setters.
			MyButton arg0 = (MyButton)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(MyButton));
			obj.startButton = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index startButton on a nil value" : e.Message);
		}
	}
}
