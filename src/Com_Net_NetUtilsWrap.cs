/*
 * Exposes the static members of Com.Net.NetUtils to Lua scripts through tolua. Register adds one
 * Lua entry per C# function, and each entry is a static callback that checks the Lua stack,
 * converts the arguments, calls the matching NetUtils member and pushes any result back. Every
 * callback has the same shape: an exact argument-count check, conversion of stack slots 1 and 2,
 * the call, and a return count equal to the number of values pushed. The Read callbacks return one
 * value, while the ReadLoop and Write callbacks return nothing to Lua. Any .NET exception is
 * caught and raised again as a Lua error, so it never crosses the native boundary.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class Com_Net_NetUtilsWrap
{
	/// <summary>
	/// This must run against a LuaState before any Lua code touches the NetUtils table. The
	/// BeginClass/EndClass pair brackets every RegFunction call, so new entries have to go between
	/// them.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Binds the table to the Com.Net.NetUtils type with System.Object as its base. No
		// constructor entry is registered, so Lua reaches only the static functions listed below.
		L.BeginClass(typeof(Com.Net.NetUtils), typeof(System.Object));
		// The first string is the name Lua code uses and the second is the C# callback. The Lua
		// name comes from the string alone, so changing it changes what scripts must call,
		// whatever the C# method is named.
		L.RegFunction("GetCmd", GetCmd);
		L.RegFunction("Send", Send);
		L.RegFunction("Send1", Send1);
		L.RegFunction("Send2", Send2);
		L.RegFunction("Byte2Int", Byte2Int);
		L.RegFunction("Byte2UShort", Byte2UShort);
		L.RegFunction("Number2Bytes", Number2Bytes);
		L.RegFunction("ReadByte", ReadByte);
		L.RegFunction("ReadUByte", ReadUByte);
		L.RegFunction("ReadShort", ReadShort);
		L.RegFunction("ReadUShort", ReadUShort);
		L.RegFunction("ReadInt", ReadInt);
		L.RegFunction("ReadUInt", ReadUInt);
		L.RegFunction("ReadULong", ReadULong);
		L.RegFunction("ReadString", ReadString);
		L.RegFunction("ReadBool", ReadBool);
		L.RegFunction("ReadLoopBool", ReadLoopBool);
		L.RegFunction("ReadLoopUByte", ReadLoopUByte);
		L.RegFunction("ReadLoopByte", ReadLoopByte);
		L.RegFunction("ReadLoopUShort", ReadLoopUShort);
		L.RegFunction("ReadLoopShort", ReadLoopShort);
		L.RegFunction("ReadLoopUInt", ReadLoopUInt);
		L.RegFunction("ReadLoopULong", ReadLoopULong);
		L.RegFunction("ReadLoopInt", ReadLoopInt);
		L.RegFunction("ReadLoopString", ReadLoopString);
		L.RegFunction("WriteByte", WriteByte);
		L.RegFunction("WriteUByte", WriteUByte);
		L.RegFunction("WriteShort", WriteShort);
		L.RegFunction("WriteUShort", WriteUShort);
		L.RegFunction("WriteInt", WriteInt);
		L.RegFunction("WriteUInt", WriteUInt);
		L.RegFunction("WriteULong", WriteULong);
		L.RegFunction("WriteBool", WriteBool);
		// This Lua name starts with a lowercase w, unlike the other Write entries, so scripts must
		// call writeLoopBool spelled exactly this way.
		L.RegFunction("writeLoopBool", writeLoopBool);
		L.RegFunction("WriteLoopUByte", WriteLoopUByte);
		L.RegFunction("WriteLoopByte", WriteLoopByte);
		L.RegFunction("WriteLoopUShort", WriteLoopUShort);
		L.RegFunction("WriteLoopShort", WriteLoopShort);
		L.RegFunction("WriteLoopUInt", WriteLoopUInt);
		L.RegFunction("WriteLoopInt", WriteLoopInt);
		L.RegFunction("WriteLoopULong", WriteLoopULong);
		L.RegFunction("WriteLoopString", WriteLoopString);
		L.RegFunction("WriteString", WriteString);
		// __tostring is the Lua metamethod behind tostring(). It is routed to tolua's shared
		// op_ToString helper rather than to a NetUtils member.
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method as a LuaCSFunction entry point that native Lua calls
	/// directly. Ahead-of-time compiled platforms need the attribute to build the native thunk, and
	/// the method has to stay static. Every callback below follows this pattern.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCmd(IntPtr L)
	{
		// The try covers every step, including the argument checks, so a .NET exception never
		// unwinds through native Lua frames.
		try
		{
			// Requires exactly one Lua argument. A missing or extra argument raises a Lua error
			// before any conversion happens.
			ToLua.CheckArgsCount(L, 1);
			// Stack index 1 is the first Lua argument. It is read as a byte array and handed to
			// GetCmd unchanged.
			Byte[] arg0 = ToLua.CheckByteBuffer(L, 1);
			int o = Com.Net.NetUtils.GetCmd(arg0);
			LuaDLL.lua_pushinteger(L, o);
			// The return value tells Lua how many values were pushed: here 1, the int from
			// lua_pushinteger.
			return 1;
		}
		catch(Exception e)
		{
			// toluaL_exception turns the caught exception into a Lua error. Its return value is
			// passed straight back, so the callback still ends through the Lua C API convention.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Send(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Argument 1 must be a MemoryStream userdata. MemoryStream is a reference type, so any
			// change NetUtils makes to the stream, such as its position, is seen by the Lua side
			// and by later calls that pass the same object.
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Lua numbers arrive as doubles, and the cast to short drops the fraction toward zero:
			// 7.9 becomes 7 and -7.9 becomes -7. Values outside the short range give a result that
			// C# leaves unspecified in unchecked code.
			short arg1 = (short)LuaDLL.luaL_checknumber(L, 2);
			Com.Net.NetUtils.Send(arg0, arg1);
			// Returns 0 because nothing is pushed, so Lua sees no return value from Send.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Send1(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			short arg1 = (short)LuaDLL.luaL_checknumber(L, 2);
			// Converts its arguments the same way as Send. At this layer Send, Send1 and Send2
			// differ only in which NetUtils member receives the stream and the short.
			Com.Net.NetUtils.Send1(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Send2(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			short arg1 = (short)LuaDLL.luaL_checknumber(L, 2);
			Com.Net.NetUtils.Send2(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Byte2Int(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Byte[] arg0 = ToLua.CheckByteBuffer(L, 1);
			// The second argument is truncated to int the same way before it reaches Byte2Int with
			// the byte buffer: 4.0 stays 4 and 4.5 becomes 4.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int o = Com.Net.NetUtils.Byte2Int(arg0, arg1);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Byte2UShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Byte[] arg0 = ToLua.CheckByteBuffer(L, 1);
			UInt16 o = Com.Net.NetUtils.Byte2UShort(arg0);
			// UInt16 is pushed with lua_pushnumber. Every value from 0 to 65535 is exact as a
			// double, so Lua gets the number unchanged.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Number2Bytes(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both arguments are truncated to int independently. For (300.6, 2.2), Number2Bytes
			// receives (300, 2).
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			Byte[] o = Com.Net.NetUtils.Number2Bytes(arg0, arg1);
			// ToLua.Push chooses the Lua representation for the byte array. Whatever Number2Bytes
			// returned becomes the single result.
			ToLua.Push(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			sbyte o = Com.Net.NetUtils.ReadByte(arg0);
			// The signed byte widens to a double, so -5 from ReadByte reaches Lua as -5 rather
			// than 251.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadUByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			Byte o = Com.Net.NetUtils.ReadUByte(arg0);
			// The unsigned byte reaches Lua as a number in 0..255.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			short o = Com.Net.NetUtils.ReadShort(arg0);
			// A short widens to a double exactly, keeping its sign, so -300 stays -300.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadUShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			UInt16 o = Com.Net.NetUtils.ReadUShort(arg0);
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			int o = Com.Net.NetUtils.ReadInt(arg0);
			// ReadInt pushes with lua_pushinteger, while the smaller reads use lua_pushnumber.
			// Either way Lua receives one numeric result.
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadUInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			UInt32 o = Com.Net.NetUtils.ReadUInt(arg0);
			// A UInt32 up to 4294967295 fits exactly in a double, so lua_pushnumber loses nothing
			// here.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadULong(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			UInt64 o = Com.Net.NetUtils.ReadULong(arg0);
			// A UInt64 can exceed 2^53, above which a double cannot hold every integer, so it is
			// pushed through tolua_pushuint64 rather than lua_pushnumber. As a double, for
			// example, 2^53 + 1 would collapse to 2^53.
			LuaDLL.tolua_pushuint64(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			string o = Com.Net.NetUtils.ReadString(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadBool(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			bool o = Com.Net.NetUtils.ReadBool(arg0);
			// Pushed as a Lua boolean, so Lua tests it directly rather than comparing it with 0.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLoopBool(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Argument 2 must be a userdata wrapping exactly List<bool>. A plain Lua table does
			// not satisfy CheckObject.
			System.Collections.Generic.List<bool> arg1 = (System.Collections.Generic.List<bool>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<bool>));
			Com.Net.NetUtils.ReadLoopBool(arg0, arg1);
			// Nothing is pushed, so whatever ReadLoopBool produces reaches Lua only through the
			// list object, which Lua and C# share by reference.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLoopUByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// ReadLoopUByte takes List<byte>, while ReadLoopByte below takes List<sbyte>. The
			// element type must match exactly, because List<byte> and List<sbyte> are unrelated
			// types.
			System.Collections.Generic.List<byte> arg1 = (System.Collections.Generic.List<byte>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<byte>));
			Com.Net.NetUtils.ReadLoopUByte(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLoopByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Signed-byte list, passed by reference like the others, with the stream at index 1.
			System.Collections.Generic.List<sbyte> arg1 = (System.Collections.Generic.List<sbyte>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<sbyte>));
			Com.Net.NetUtils.ReadLoopByte(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLoopUShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// ushort elements are checked as List<ushort>. Like the other loop readers, this
			// callback returns 0 values to Lua.
			System.Collections.Generic.List<ushort> arg1 = (System.Collections.Generic.List<ushort>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<ushort>));
			Com.Net.NetUtils.ReadLoopUShort(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLoopShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<short> arg1 = (System.Collections.Generic.List<short>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<short>));
			Com.Net.NetUtils.ReadLoopShort(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLoopUInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<uint> arg1 = (System.Collections.Generic.List<uint>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<uint>));
			Com.Net.NetUtils.ReadLoopUInt(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLoopULong(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Elements stay as ulong inside the C# list, so no double conversion happens in this
			// callback.
			System.Collections.Generic.List<ulong> arg1 = (System.Collections.Generic.List<ulong>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<ulong>));
			Com.Net.NetUtils.ReadLoopULong(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLoopInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<int> arg1 = (System.Collections.Generic.List<int>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<int>));
			Com.Net.NetUtils.ReadLoopInt(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLoopString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// String list argument, checked against List<string> exactly like the numeric lists.
			System.Collections.Generic.List<string> arg1 = (System.Collections.Generic.List<string>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<string>));
			Com.Net.NetUtils.ReadLoopString(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Truncates to sbyte, so 12.9 becomes 12. Numbers outside -128..127 produce an
			// unspecified value under C#'s unchecked conversion rules.
			sbyte arg1 = (sbyte)LuaDLL.luaL_checknumber(L, 2);
			Com.Net.NetUtils.WriteByte(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteUByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Truncates to byte, so 255.4 becomes 255. Negative numbers fall outside the byte
			// range and give an unspecified result.
			byte arg1 = (byte)LuaDLL.luaL_checknumber(L, 2);
			Com.Net.NetUtils.WriteUByte(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Uses the same short truncation as Send: 100.99 becomes 100.
			short arg1 = (short)LuaDLL.luaL_checknumber(L, 2);
			Com.Net.NetUtils.WriteShort(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteUShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Truncates to ushort, and the meaningful input range is 0..65535; 65535.7 becomes
			// 65535.
			ushort arg1 = (ushort)LuaDLL.luaL_checknumber(L, 2);
			Com.Net.NetUtils.WriteUShort(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Truncates to int. For instance, 1e9 passes unchanged, while 3e9 lies beyond int's
			// range.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			Com.Net.NetUtils.WriteInt(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteUInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// Truncates to uint, so whole numbers from 0 to 4294967295 are accepted and 10.5
			// becomes 10.
			uint arg1 = (uint)LuaDLL.luaL_checknumber(L, 2);
			Com.Net.NetUtils.WriteUInt(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteULong(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// tolua_checkuint64 reads the argument as a 64-bit unsigned value instead of a double.
			// This matches how ReadULong pushes it, so the read/write pair never passes through a
			// double.
			ulong arg1 = LuaDLL.tolua_checkuint64(L, 2);
			Com.Net.NetUtils.WriteULong(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteBool(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// luaL_checkboolean takes the Lua boolean at index 2 as a C# bool; it does not convert
			// numbers to booleans in this callback.
			bool arg1 = LuaDLL.luaL_checkboolean(L, 2);
			Com.Net.NetUtils.WriteBool(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int writeLoopBool(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<bool> arg1 = (System.Collections.Generic.List<bool>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<bool>));
			// Calls the NetUtils member writeLoopBool, spelled lowercase on both the C# and the
			// Lua side.
			Com.Net.NetUtils.writeLoopBool(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLoopUByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<byte> arg1 = (System.Collections.Generic.List<byte>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<byte>));
			// The Write loop callbacks take a list as input instead of filling one. The list must
			// already be a userdata of the exact element type.
			Com.Net.NetUtils.WriteLoopUByte(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLoopByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<sbyte> arg1 = (System.Collections.Generic.List<sbyte>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<sbyte>));
			// A signed-byte list goes to WriteLoopByte, and an unsigned one goes to WriteLoopUByte
			// above.
			Com.Net.NetUtils.WriteLoopByte(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLoopUShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<ushort> arg1 = (System.Collections.Generic.List<ushort>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<ushort>));
			Com.Net.NetUtils.WriteLoopUShort(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLoopShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<short> arg1 = (System.Collections.Generic.List<short>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<short>));
			// The list of shorts is handed over as-is, with no per-element conversion in this
			// callback.
			Com.Net.NetUtils.WriteLoopShort(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLoopUInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<uint> arg1 = (System.Collections.Generic.List<uint>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<uint>));
			Com.Net.NetUtils.WriteLoopUInt(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLoopInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<int> arg1 = (System.Collections.Generic.List<int>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<int>));
			// The int list goes straight to WriteLoopInt, alongside the same stream object Lua
			// passed at index 1.
			Com.Net.NetUtils.WriteLoopInt(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLoopULong(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<ulong> arg1 = (System.Collections.Generic.List<ulong>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<ulong>));
			// ulong elements keep their full 64 bits, because they never leave the C# list here.
			Com.Net.NetUtils.WriteLoopULong(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLoopString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			System.Collections.Generic.List<string> arg1 = (System.Collections.Generic.List<string>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<string>));
			// The string list is handed over unchanged, after both argument types pass their
			// checks.
			Com.Net.NetUtils.WriteLoopString(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			System.IO.MemoryStream arg0 = (System.IO.MemoryStream)ToLua.CheckObject(L, 1, typeof(System.IO.MemoryStream));
			// ToLua.CheckString reads index 2 as a string. The stream from index 1 and this string
			// then go to NetUtils.WriteString together.
			string arg1 = ToLua.CheckString(L, 2);
			Com.Net.NetUtils.WriteString(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
