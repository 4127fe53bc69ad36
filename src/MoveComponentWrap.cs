/*
 * Exposes MoveComponent to Lua through ToLua: Register declares the class, with MonoBehaviour as
 * its base, and binds each Lua-visible name to a static function below. Every function follows the
 * Lua C calling convention, reading its arguments from the stack, calling the component, pushing
 * results and returning how many it pushed. Exceptions are caught and turned into Lua errors by
 * toluaL_exception, so a C# failure surfaces in the calling script. Setters for the three
 * callbacks accept either a plain Lua function, wrapped into a MoveCallback, or a delegate object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class MoveComponentWrap
{
    /// <summary>
    /// Must run against the given state before Lua can reach the type; RegFunction names become
    /// callable methods, RegVar pairs become readable and writable fields, and MoveCallback is
    /// registered as a function that builds delegates. Members not registered here, such as the
    /// component's private state, are not reachable from Lua.
    /// </summary>
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(MoveComponent), typeof(MonoBehaviour));
        L.RegFunction("Init", Init);
        L.RegFunction("SetNodeList", SetNodeList);
        L.RegFunction("UpdateNodeList", UpdateNodeList);
        L.RegFunction("UpdateArriveTime", UpdateArriveTime);
        L.RegFunction("GetNodeList", GetNodeList);
        L.RegFunction("calcDepth", calcDepth);
        L.RegFunction("StartMove", StartMove);
        // These are metamethods, so == and tostring on a component in Lua route to the functions
        // given.
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.RegVar("OnMoveStart", get_OnMoveStart, set_OnMoveStart);
        L.RegVar("OnMove", get_OnMove, set_OnMove);
        L.RegVar("OnMoveComplete", get_OnMoveComplete, set_OnMoveComplete);
        L.RegVar("enabled", get_enabled, set_enabled);
        L.RegVar("depthEnabled", get_depthEnabled, set_depthEnabled);
        L.RegFunction("MoveCallback", MoveComponent_MoveCallback);
        L.EndClass();
    }

    /// <summary>
    /// Expects exactly three arguments: the component, a List&lt;Vector3&gt; userdata and a number.
    /// Because the C# method takes the list by ref, the wrapper pushes the list back as its one
    /// result; the component keeps that list object, so later edits to it from Lua need
    /// UpdateNodeList to refresh the distances.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Init(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            MoveComponent obj = (MoveComponent)ToLua.CheckObject(L, 1, typeof(MoveComponent));
            List<Vector3> nodeList = (List<Vector3>)ToLua.CheckObject(L, 2, typeof(List<Vector3>));
            float arriveTime = (float)LuaDLL.luaL_checknumber(L, 3);
            obj.Init(ref nodeList, arriveTime);
            ToLua.PushObject(L, nodeList);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Same pattern as Init without the arrival time: two arguments, and the list is returned to
    /// Lua.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetNodeList(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            MoveComponent obj = (MoveComponent)ToLua.CheckObject(L, 1, typeof(MoveComponent));
            List<Vector3> nodeList = (List<Vector3>)ToLua.CheckObject(L, 2, typeof(List<Vector3>));
            obj.SetNodeList(ref nodeList);
            ToLua.PushObject(L, nodeList);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Takes only the component and returns nothing; call it after changing the list in place so
    /// the remaining-distance table matches it.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int UpdateNodeList(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            MoveComponent obj = (MoveComponent)ToLua.CheckObject(L, 1, typeof(MoveComponent));
            obj.UpdateNodeList();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// The number from Lua is narrowed to float before the component scales it into a deadline.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int UpdateArriveTime(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            MoveComponent obj = (MoveComponent)ToLua.CheckObject(L, 1, typeof(MoveComponent));
            float arriveTime = (float)LuaDLL.luaL_checknumber(L, 2);
            obj.UpdateArriveTime(arriveTime);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Pushes whatever list the component holds: the one last passed to Init or SetNodeList, or the
    /// empty list it starts with.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetNodeList(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            MoveComponent obj = (MoveComponent)ToLua.CheckObject(L, 1, typeof(MoveComponent));
            List<Vector3> nodeList = obj.GetNodeList();
            ToLua.PushObject(L, nodeList);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Runs the depth step on demand, independent of depthEnabled, which only gates the per-frame
    /// call.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int calcDepth(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            MoveComponent obj = (MoveComponent)ToLua.CheckObject(L, 1, typeof(MoveComponent));
            obj.calcDepth();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// If the component's list is empty, reading its first node throws, and that reaches Lua as an
    /// error.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int StartMove(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            MoveComponent obj = (MoveComponent)ToLua.CheckObject(L, 1, typeof(MoveComponent));
            obj.StartMove();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Compares with UnityEngine.Object's == operator, so Unity's rules for destroyed objects apply
    /// rather than plain reference equality; an argument that is not a Unity object fails the cast
    /// and raises a Lua error.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int op_Equality(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            UnityEngine.Object left = (UnityEngine.Object)ToLua.ToObject(L, 1);
            UnityEngine.Object right = (UnityEngine.Object)ToLua.ToObject(L, 2);
            bool result = left == right;
            LuaDLL.lua_pushboolean(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Getters read self with ToObject rather than CheckObject, so a nil receiver leaves o null and
    /// the catch reports an indexing error naming the field; any other failure keeps the
    /// exception's own message.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_OnMoveStart(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            MoveComponent.MoveCallback ret = obj.OnMoveStart;
            ToLua.Push(L, (Delegate)ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnMoveStart on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// Same as get_OnMoveStart; the delegate returned may wrap a Lua function set earlier through
    /// set_OnMove.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_OnMove(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            MoveComponent.MoveCallback ret = obj.OnMove;
            ToLua.Push(L, (Delegate)ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnMove on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// Returns the callback that fires once the move passes its final node.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_OnMoveComplete(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            MoveComponent.MoveCallback ret = obj.OnMoveComplete;
            ToLua.Push(L, (Delegate)ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnMoveComplete on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// Reads the component's own public enabled field, which is what Update checks before moving.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_enabled(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            bool ret = obj.enabled;
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index enabled on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// Reads the flag that decides whether each moving frame also recomputes depth.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_depthEnabled(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            bool ret = obj.depthEnabled;
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index depthEnabled on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// The value's Lua type chooses the path: a non-function is converted by CheckObject to a
    /// MoveCallback, while a Lua function goes through DelegateFactory. Assigning replaces any
    /// earlier callback rather than adding to it.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_OnMoveStart(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            MoveComponent.MoveCallback arg0 = null;
            LuaTypes funcType = LuaDLL.lua_type(L, 2);

            if (funcType != LuaTypes.LUA_TFUNCTION)
            {
                arg0 = (MoveComponent.MoveCallback)ToLua.CheckObject(L, 2, typeof(MoveComponent.MoveCallback));
            }
            else
            {
                LuaFunction func = ToLua.ToLuaFunction(L, 2);
                // A Lua function is wrapped in a MoveCallback delegate, which calls it with no
                // arguments.
                arg0 = DelegateFactory.CreateDelegate(typeof(MoveComponent.MoveCallback), func) as MoveComponent.MoveCallback;
            }

            obj.OnMoveStart = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnMoveStart on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// Mirrors set_OnMoveStart; the callback set here runs on every frame of movement, after the
    /// position update and before the depth step.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_OnMove(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            MoveComponent.MoveCallback arg0 = null;
            LuaTypes funcType = LuaDLL.lua_type(L, 2);

            if (funcType != LuaTypes.LUA_TFUNCTION)
            {
                arg0 = (MoveComponent.MoveCallback)ToLua.CheckObject(L, 2, typeof(MoveComponent.MoveCallback));
            }
            else
            {
                LuaFunction func = ToLua.ToLuaFunction(L, 2);
                arg0 = DelegateFactory.CreateDelegate(typeof(MoveComponent.MoveCallback), func) as MoveComponent.MoveCallback;
            }

            obj.OnMove = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnMove on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// Mirrors set_OnMoveStart; this callback runs once, when the last node is passed.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_OnMoveComplete(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            MoveComponent.MoveCallback arg0 = null;
            LuaTypes funcType = LuaDLL.lua_type(L, 2);

            if (funcType != LuaTypes.LUA_TFUNCTION)
            {
                arg0 = (MoveComponent.MoveCallback)ToLua.CheckObject(L, 2, typeof(MoveComponent.MoveCallback));
            }
            else
            {
                LuaFunction func = ToLua.ToLuaFunction(L, 2);
                arg0 = DelegateFactory.CreateDelegate(typeof(MoveComponent.MoveCallback), func) as MoveComponent.MoveCallback;
            }

            obj.OnMoveComplete = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnMoveComplete on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// False freezes the move in place without resetting the node index or deadline; the realtime
    /// clock keeps running, so once re-enabled the speed rises to make up the lost time.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_enabled(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
            obj.enabled = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index enabled on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// When false, the depth step is skipped while moving, leaving the skin child's z where it was
    /// last set.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_depthEnabled(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            MoveComponent obj = (MoveComponent)o;
            bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
            obj.depthEnabled = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index depthEnabled on a nil value" : e.Message);
        }
    }

    /// <summary>
    /// Called from Lua as MoveCallback(func) or MoveCallback(func, self); with a second argument,
    /// which must be a table, that table is bound into the delegate along with the function.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int MoveComponent_MoveCallback(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);
            LuaFunction func = ToLua.CheckLuaFunction(L, 1);

            // Any count other than one takes the table path, so arguments beyond the second are
            // ignored.
            if (count == 1)
            {
                Delegate arg1 = DelegateFactory.CreateDelegate(typeof(MoveComponent.MoveCallback), func);
                ToLua.Push(L, arg1);
            }
            else
            {
                LuaTable self = ToLua.CheckLuaTable(L, 2);
                Delegate arg1 = DelegateFactory.CreateDelegate(typeof(MoveComponent.MoveCallback), func, self);
                ToLua.Push(L, arg1);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
