/*
 * Builds delegates that call Lua functions. Register fills a table from delegate type to a factory
 * method, and CreateDelegate looks the requested type up and lets that factory wrap the function
 * in a small LuaDelegate subclass whose Call or CallWithSelf becomes the delegate's target.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// Turns a Lua function (with an optional self table) into the delegate types the wraps ask for.
/// </summary>
public static class DelegateFactory
{
	public delegate Delegate DelegateValue(LuaFunction func, LuaTable self, bool flag);
	/// <summary>
	/// Keyed by the exact delegate type; a type not added in Register cannot be created.
	/// </summary>
	public static Dictionary<Type, DelegateValue> dict = new Dictionary<Type, DelegateValue>();

	static DelegateFactory()
	{
		// Runs once, before the first use of the class, so the table is filled before any lookup.
		Register();
	}

	[NoToLuaAttribute]
	public static void Register()
	{
		// Clearing first lets Register run again, since Dictionary.Add throws on a repeated key.
		dict.Clear();
		dict.Add(typeof(System.Action), System_Action);
		dict.Add(typeof(MoveComponent.MoveCallback), MoveComponent_MoveCallback);
		dict.Add(typeof(Sliper.VoidDelegate), Sliper_VoidDelegate);
	}

	[NoToLuaAttribute]
	public static Delegate CreateDelegate(Type t, LuaFunction func = null)
	{
		return CreateDelegate(t, func, null);
	}

	[NoToLuaAttribute]
	public static Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self)
	{
		DelegateValue Create = null;

		if (!dict.TryGetValue(t, out Create))
		{
			// An unregistered type fails with its full name in the message.
			throw new LuaException(string.Format("Delegate {0} not register", t.FullName));
		}

		// A self table switches the wrapper to method style: the Lua function then gets self as
		// its first argument.
		return Create(func, self, self != null);
	}

	class System_Action_Event : LuaDelegate
	{
		public System_Action_Event(LuaFunction func) : base(func) { }
		public System_Action_Event(LuaFunction func, LuaTable self) : base(func, self) { }

		public void Call()
		{
			func.Call();
		}

		public void CallWithSelf()
		{
			func.Call(self);
		}
	}

	public static System.Action System_Action(LuaFunction func, LuaTable self, bool flag)
	{
		// With no function a do-nothing delegate is returned, so callers can invoke the result
		// without a null check.
		if (func == null)
		{
			System.Action fn = delegate() { };
			return fn;
		}

		if(!flag)
		{
			System_Action_Event target = new System_Action_Event(func);
			// Binding to the wrapper's instance method keeps func, and self, referenced for as
			// long as the delegate is.
			System.Action d = target.Call;
			return d;
		}
		else
		{
			System_Action_Event target = new System_Action_Event(func, self);
			System.Action d = target.CallWithSelf;
			return d;
		}
	}

	class MoveComponent_MoveCallback_Event : LuaDelegate
	{
		public MoveComponent_MoveCallback_Event(LuaFunction func) : base(func) { }
		public MoveComponent_MoveCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

		public void Call()
		{
			func.Call();
		}

		public void CallWithSelf()
		{
			func.Call(self);
		}
	}

	/// <summary>
	/// Same pattern as System_Action, for the movement callback.
	/// </summary>
	public static MoveComponent.MoveCallback MoveComponent_MoveCallback(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			MoveComponent.MoveCallback fn = delegate() { };
			return fn;
		}

		if(!flag)
		{
			MoveComponent_MoveCallback_Event target = new MoveComponent_MoveCallback_Event(func);
			MoveComponent.MoveCallback d = target.Call;
			return d;
		}
		else
		{
			MoveComponent_MoveCallback_Event target = new MoveComponent_MoveCallback_Event(func, self);
			MoveComponent.MoveCallback d = target.CallWithSelf;
			return d;
		}
	}

	class Sliper_VoidDelegate_Event : LuaDelegate
	{
		public Sliper_VoidDelegate_Event(LuaFunction func) : base(func) { }
		public Sliper_VoidDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

		public void Call()
		{
			func.Call();
		}

		public void CallWithSelf()
		{
			func.Call(self);
		}
	}

	/// <summary>
	/// Same pattern again, for Sliper's callback.
	/// </summary>
	public static Sliper.VoidDelegate Sliper_VoidDelegate(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			Sliper.VoidDelegate fn = delegate() { };
			return fn;
		}

		if(!flag)
		{
			Sliper_VoidDelegate_Event target = new Sliper_VoidDelegate_Event(func);
			Sliper.VoidDelegate d = target.Call;
			return d;
		}
		else
		{
			Sliper_VoidDelegate_Event target = new Sliper_VoidDelegate_Event(func, self);
			Sliper.VoidDelegate d = target.CallWithSelf;
			return d;
		}
	}
}
