/*
 * Exposes LuaComponent to Lua scripts by registering a class table whose functions store Lua
 * callbacks on a component and compare two components. Register builds the table once, and each
 * SetCB wrapper then runs when Lua calls it. All ten callbacks share one shape: check the
 * arguments on the Lua stack, convert them to C# objects, call the component or compare, then
 * report how many values were pushed back. Any exception is turned into a Lua error instead of
 * escaping into native code.
 */
using System;

public class LuaComponentWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// LuaComponent is registered with MonoBehaviour as its base type, and every RegFunction
		// call must sit between BeginClass and EndClass so it lands in this class table.
		L.BeginClass(typeof(LuaComponent), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("SetCBAwake", new LuaInterface.LuaCSFunction(SetCBAwake));
		L.RegFunction("SetCBStart", new LuaInterface.LuaCSFunction(SetCBStart));
		L.RegFunction("SetCBUpdate", new LuaInterface.LuaCSFunction(SetCBUpdate));
		L.RegFunction("SetCBReset", new LuaInterface.LuaCSFunction(SetCBReset));
		L.RegFunction("SetCBOnMouseEnter", new LuaInterface.LuaCSFunction(SetCBOnMouseEnter));
		L.RegFunction("SetCBOnMouseDrag", new LuaInterface.LuaCSFunction(SetCBOnMouseDrag));
		L.RegFunction("SetCBOnMouseExit", new LuaInterface.LuaCSFunction(SetCBOnMouseExit));
		L.RegFunction("SetCBOnMouseOver", new LuaInterface.LuaCSFunction(SetCBOnMouseOver));
		L.RegFunction("SetCBOnMouseDown", new LuaInterface.LuaCSFunction(SetCBOnMouseDown));
		L.RegFunction("SetCBOnMouseUp", new LuaInterface.LuaCSFunction(SetCBOnMouseUp));
		// Lua's __eq metamethod is routed to op_Equality, while __tostring reuses ToLua's shared
		// helper instead of a wrapper from this class.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the static method as a native callback of the LuaCSFunction delegate
	/// type, the form every wrapper here needs to be called from the Lua side.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBAwake(IntPtr L)
	{
		try
		{
			// Exactly two arguments are required: index 1 is the component and index 2 the Lua
			// function. For example, comp:SetCBAwake(f) passes comp and f, so the count is 2,
			// while comp.SetCBAwake(f) passes only f and fails this check.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.SetCBAwake(func);
			// Zero tells Lua the call pushed no return values.
			return 0;
		}
		catch (Exception e)
		{
			// The exception is reported to Lua as an error, and the returned value is passed
			// straight back as this callback's result.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBStart(IntPtr L)
	{
		try
		{
			// Same argument checks and order as SetCBAwake; only the component setter differs.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.SetCBStart(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBUpdate(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.SetCBUpdate(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBReset(IntPtr L)
	{
		try
		{
			// Reset is checked the same way as the lifecycle setters: one component, then one Lua
			// function.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.SetCBReset(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBOnMouseEnter(IntPtr L)
	{
		try
		{
			// The mouse setters from here down follow the same two-argument pattern, each storing
			// its function through its own setter.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.SetCBOnMouseEnter(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBOnMouseDrag(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.SetCBOnMouseDrag(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBOnMouseExit(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.SetCBOnMouseExit(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBOnMouseOver(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.SetCBOnMouseOver(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBOnMouseDown(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.SetCBOnMouseDown(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetCBOnMouseUp(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaComponent obj = (LuaComponent)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaComponent));
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			// Nothing is pushed after storing the callback, matching the zero-result return of the
			// other setters.
			obj.SetCBOnMouseUp(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject is used instead of CheckObject, so neither operand's type is checked before
			// the cast; a value that is not a UnityEngine.Object makes the cast throw, and the
			// catch turns that into a Lua error.
			UnityEngine.Object obj1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Both sides are typed as UnityEngine.Object, so this uses Unity's overloaded ==
			// rather than plain reference comparison.
			bool o = obj1 == obj2;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			// One result, the boolean just pushed, goes back to Lua as the value of the == test.
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
