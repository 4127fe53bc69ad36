/// <summary>
/// Binds Com.Net.NetData to Lua. Lua can construct a NetData from a byte buffer and two integers,
/// and SetData reloads an existing instance with arguments of the same shape. GetMemoryStream
/// returns a MemoryStream as a Lua object, and the static Encode turns a MemoryStream and a short
/// into a byte array. The instance methods validate the receiver's type with CheckObject. The
/// property accessors use ToObject and report a nil receiver with an "attempt to index" message.
/// isHandled and Length are readable and writable from Lua, while cmd is read-only.
/// </summary>
public class Com_Net_NetDataWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(Com.Net.NetData), typeof(object), null);
		L.RegFunction("SetData", new LuaInterface.LuaCSFunction(SetData));
		L.RegFunction("GetMemoryStream", new LuaInterface.LuaCSFunction(GetMemoryStream));
		L.RegFunction("Encode", new LuaInterface.LuaCSFunction(Encode));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateCom_Net_NetData));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// isHandled and Length each get both a getter and a setter, while cmd has a null setter,
		// so Lua cannot assign it.
		L.RegVar("isHandled", new LuaInterface.LuaCSFunction(get_isHandled), new LuaInterface.LuaCSFunction(set_isHandled));
		L.RegVar("Length", new LuaInterface.LuaCSFunction(get_Length), new LuaInterface.LuaCSFunction(set_Length));
		L.RegVar("cmd", new LuaInterface.LuaCSFunction(get_cmd), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateCom_Net_NetData(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only the three-argument form is accepted; any other count raises the constructor
			// error below.
			if (count == 3)
			{
				byte[] arg0 = LuaInterface.ToLua.CheckByteBuffer(L, 1);
				// luaL_checknumber returns a double, and the cast to int drops the fraction, so
				// 12.8 becomes 12.
				int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				Com.Net.NetData obj = new Com.Net.NetData(arg0, arg1, arg2);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: Com.Net.NetData.New");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetData(System.IntPtr L)
	{
		try
		{
			// SetData is an instance method called as obj:SetData(buf, a, b), so the receiver
			// counts as the first of four arguments.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			// CheckObject raises a Lua error when index 1 is not a NetData, which the property
			// accessors do not check up front.
			Com.Net.NetData obj = (Com.Net.NetData)LuaInterface.ToLua.CheckObject(L, 1, typeof(Com.Net.NetData));
			byte[] arg0 = LuaInterface.ToLua.CheckByteBuffer(L, 2);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			obj.SetData(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetMemoryStream(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			Com.Net.NetData obj = (Com.Net.NetData)LuaInterface.ToLua.CheckObject(L, 1, typeof(Com.Net.NetData));
			System.IO.MemoryStream o = obj.GetMemoryStream();
			// The stream is pushed as an object reference, so Lua can hand it back to Encode.
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Encode(System.IntPtr L)
	{
		try
		{
			// Encode is static and takes the stream at index 1, not a NetData receiver.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// The number is cast to short after truncation, so 5.9 becomes 5.
			short arg1 = (short)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			byte[] o = Com.Net.NetData.Encode(arg0, arg1);
			// The byte array goes back through the generic Push overload for byte[].
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_isHandled(System.IntPtr L)
	{
		object o = null;

		try
		{
			// A nil or wrong-typed receiver fails in the cast or the field read, and the catch
			// tells the two apart through o.
			o = LuaInterface.ToLua.ToObject(L, 1);
			Com.Net.NetData obj = (Com.Net.NetData)o;
			bool ret = obj.isHandled;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isHandled on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Length(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Com.Net.NetData obj = (Com.Net.NetData)o;
			int ret = obj.Length;
			// Length and cmd are pushed with lua_pushinteger, so Lua receives integers, not
			// floats.
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Length on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_cmd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Com.Net.NetData obj = (Com.Net.NetData)o;
			int ret = obj.cmd;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index cmd on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_isHandled(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Com.Net.NetData obj = (Com.Net.NetData)o;
			// luaL_checkboolean raises an error when the value at index 2 is not a boolean.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.isHandled = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isHandled on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_Length(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Com.Net.NetData obj = (Com.Net.NetData)o;
			// The assigned value is truncated to int before it is stored, so setting Length to
			// 10.7 stores 10.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.Length = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Length on a nil value" : e.Message);
		}
	}
}
