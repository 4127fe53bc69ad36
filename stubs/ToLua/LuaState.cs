// Replaces the Lua binding (LuaInterface) on KeraLua: the VM, class registration, search path, running files and chunks.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// One Lua 5.4 VM. C# objects live in Lua as userdata holding an id; the id maps to the object
    /// here until Lua collects the userdata. A C# function never raises a Lua error itself: on
    /// failure it returns the error sentinel and a message, and the Lua closure that wraps every
    /// registered function raises it with error(), so pcall catches it.
    /// </summary>
    public class LuaState : IDisposable
    {
        /// <summary>
        /// The ToLua library builds class tables and raises errors in its native tolua code; in
        /// this stub, this Lua chunk does both, and it runs on Lua 5.4 rather than the LuaJIT or
        /// Lua 5.1 that ToLua is built on.
        /// </summary>
        private const string Boot = @"
local ERR, log, gc = ...
local rawget, rawset, rawequal, select, error, pairs, type, tostring = rawget, rawset, rawequal, select, error, pairs, type, tostring
local reg = debug.getregistry()
reg.tolua_err = ERR

local function check(...)
    if rawequal((...), ERR) then error(select(2, ...), 2) end
    return ...
end

local function wrap(f)
    return function(...) return check(f(...)) end
end

print = function(...)
    local t = {}
    for i = 1, select('#', ...) do t[i] = tostring((select(i, ...))) end
    log(table.concat(t, '\t'))
end

reg.tolua_traceback = function(msg)
    if type(msg) == 'string' then return debug.traceback(msg, 2) end
    return msg
end

reg.tolua_getfunc = function(name)
    local v = _G
    for part in name:gmatch('[^%.]+') do
        if type(v) ~= 'table' then return nil end
        v = rawget(v, part)
    end
    return v
end

reg.tolua_endclass = function(cls, base, path)
    for k, v in pairs(cls) do
        if type(v) == 'function' then cls[k] = wrap(v) end
    end
    local gets, sets = cls['.get'], cls['.set']
    for k, v in pairs(gets) do gets[k] = wrap(v) end
    for k, v in pairs(sets) do sets[k] = wrap(v) end
    cls['.cs'] = true
    cls['.base'] = base
    cls.__gc = gc
    if base then
        for _, m in ipairs({'__eq', '__tostring', '__call'}) do
            if rawget(cls, m) == nil then cls[m] = rawget(base, m) end
        end
    end
    local function index(t, k)
        local c = cls
        repeat
            local v = rawget(c, k)
            if v ~= nil then return v end
            local g = rawget(c, '.get')[k]
            if g then return g(t) end
            c = rawget(c, '.base')
        until c == nil
        return nil
    end
    local function newindex(t, k, v)
        local c, readonly = cls, false
        repeat
            local s = rawget(c, '.set')[k]
            if s then return s(t, v) end
            readonly = readonly or rawget(c, '.get')[k] ~= nil
            c = rawget(c, '.base')
        until c == nil
        error('field or property ' .. tostring(k) .. (readonly and ' is read-only' or ' does not exist'), 2)
    end
    cls.__index = index
    cls.__newindex = newindex
    setmetatable(cls, { __index = index, __newindex = newindex })
    if path then
        local t, last = _G, nil
        for part in path:gmatch('[^%.]+') do
            if last then
                if rawget(t, last) == nil then rawset(t, last, {}) end
                t = rawget(t, last)
            end
            last = part
        end
        rawset(t, last, cls)
    end
end
";

        private static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        // Every delegate handed to native code stays here, so the collector never frees one that Lua can still call.
        private static readonly List<Delegate> keep = new List<Delegate>();

        private Lua lua;
        private readonly List<string> searchPaths = new List<string>();
        private readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        private readonly Dictionary<Type, int> metaCache = new Dictionary<Type, int>();
        private readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        private readonly Dictionary<object, int> objectIds = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        private readonly ConcurrentQueue<int> refQueue = new ConcurrentQueue<int>();
        private int nextId;
        private int uboxRef;
        private int fallbackRef;
        private Type classType;
        private Type classBase;
        private string className;

        public LuaState()
        {
            lua = new Lua(true);
            lua.Encoding = Encoding.UTF8;
            states[lua.Handle] = this;

            lua.NewTable();
            lua.NewTable();
            lua.PushString("v");
            lua.SetField(-2, "__mode");
            lua.SetMetaTable(-2);
            uboxRef = lua.Ref(LuaRegistry.Index);

            if (lua.LoadString(Boot, "LuaState.Boot") != LuaStatus.OK)
            {
                throw new LuaException(lua.ToString(-1, false));
            }
            lua.NewTable();
            lua.PushCFunction(Keep(Log));
            lua.PushCFunction(Keep(Collect));
            Call(3, 0);

            // Only a fallback metatable for System.Object, which gets no global, and the
            // System.Delegate wrap are set up at startup; ToLua also registers base wraps such as
            // System.Enum, System.Array and System.Type, whose members are absent in Lua with this
            // stub.
            BeginClass(typeof(object), null, null);
            EndClass();
            fallbackRef = classRefs[typeof(object)];
            classRefs.Remove(typeof(object));
            System_DelegateWrap.Register(this);
        }

        public IntPtr L
        {
            get { return lua == null ? IntPtr.Zero : lua.Handle; }
        }

        public static LuaState Get(IntPtr L)
        {
            Lua s = Lua.FromIntPtr(L);
            LuaState state;
            states.TryGetValue(s.MainThread.Handle, out state);
            return state;
        }

        public void AddSearchPath(string fullPath)
        {
            fullPath = fullPath.Replace('\\', '/').TrimEnd('/');
            if (searchPaths.Contains(fullPath))
            {
                return;
            }
            searchPaths.Add(fullPath);
            DoString("package.path = ... .. '/?.lua;' .. package.path", "LuaState.AddSearchPath", fullPath);
        }

        /// <summary>Runs a file, given by a full path or by a name under a search path; returns the chunk's results.</summary>
        public object[] DoFile(string fileName)
        {
            string path = fileName;
            for (int i = 0; i < searchPaths.Count && !File.Exists(path); i++)
            {
                path = searchPaths[i] + "/" + fileName;
            }
            if (!File.Exists(path))
            {
                throw new LuaException("cannot open " + fileName);
            }
            byte[] code = File.ReadAllBytes(path);
            return Run(lua.LoadBuffer(code, "@" + path));
        }

        /// <summary>Runs a chunk of Lua; the extra arguments reach it as "...". Returns the chunk's results.</summary>
        public object[] DoString(string chunk, string chunkName = "LuaState.DoString", params object[] args)
        {
            return Run(lua.LoadString(chunk, chunkName), args);
        }

        /// <summary>The function at a dotted global name ("Network.NetMsg"), or null if there is none.</summary>
        public LuaFunction GetFunction(string name)
        {
            int top = lua.GetTop();
            lua.GetField(LuaRegistry.Index, "tolua_getfunc");
            lua.PushString(name);
            Call(1, 1);
            LuaFunction func = lua.Type(-1) == LuaType.Function ? new LuaFunction(lua.Handle, -1) : null;
            lua.SetTop(top);
            return func;
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            classType = t;
            classBase = baseType;
            className = name == null && t.Namespace != null ? t.Namespace + "." + t.Name : name ?? t.Name;
            lua.NewTable();
            lua.NewTable();
            lua.SetField(-2, ".get");
            lua.NewTable();
            lua.SetField(-2, ".set");
            lua.PushString(className);
            lua.SetField(-2, ".name");
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            lua.PushCFunction(Keep(func));
            lua.SetField(-2, name);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            lua.GetField(-1, ".get");
            lua.PushCFunction(Keep(get));
            lua.SetField(-2, name);
            lua.Pop(1);

            if (set != null)
            {
                lua.GetField(-1, ".set");
                lua.PushCFunction(Keep(set));
                lua.SetField(-2, name);
                lua.Pop(1);
            }
        }

        public void EndClass()
        {
            int baseRef;
            lua.GetField(LuaRegistry.Index, "tolua_endclass");
            lua.PushCopy(-2);
            if (classBase != null && classRefs.TryGetValue(classBase, out baseRef))
            {
                lua.RawGetInteger(LuaRegistry.Index, baseRef);
            }
            else
            {
                lua.PushNil();
            }
            if (classType == typeof(object))
            {
                lua.PushNil();
            }
            else
            {
                lua.PushString(className);
            }
            Call(3, 0);
            classRefs[classType] = lua.Ref(LuaRegistry.Index);
            metaCache.Clear();
        }

        /// <summary>Pushes the userdata of an object: the same userdata while Lua holds it, else a new one.</summary>
        internal void PushObject(IntPtr L, object obj)
        {
            Lua s = Lua.FromIntPtr(L);
            int id;
            if (objectIds.TryGetValue(obj, out id))
            {
                s.RawGetInteger(LuaRegistry.Index, uboxRef);
                s.RawGetInteger(-1, id);
                s.Remove(-2);
                if (s.Type(-1) == LuaType.UserData)
                {
                    return;
                }
                s.Pop(1);
            }
            id = ++nextId;
            objects[id] = obj;
            objectIds[obj] = id;
            IntPtr block = s.NewUserData(4);
            System.Runtime.InteropServices.Marshal.WriteInt32(block, id);
            s.RawGetInteger(LuaRegistry.Index, MetaOf(obj.GetType()));
            s.SetMetaTable(-2);
            s.RawGetInteger(LuaRegistry.Index, uboxRef);
            s.PushCopy(-2);
            s.RawSetInteger(-2, id);
            s.Pop(1);
        }

        /// <summary>The object of a userdata made by PushObject, or null for any other value.</summary>
        internal object ToObject(IntPtr L, int index)
        {
            Lua s = Lua.FromIntPtr(L);
            if (s.Type(index) != LuaType.UserData || !s.GetMetaTable(index))
            {
                return null;
            }
            s.PushString(".cs");
            s.RawGet(-2);
            bool ours = s.ToBoolean(-1);
            s.Pop(2);
            object obj = null;
            if (ours)
            {
                objects.TryGetValue(System.Runtime.InteropServices.Marshal.ReadInt32(s.ToUserData(index)), out obj);
            }
            return obj;
        }

        internal void Unref(int reference)
        {
            if (lua != null)
            {
                lua.Unref(LuaRegistry.Index, reference);
            }
        }

        /// <summary>Called by a finalizer on any thread; the reference is dropped on the next use of the VM.</summary>
        internal void DelayUnref(int reference)
        {
            refQueue.Enqueue(reference);
        }

        internal int NewRef(IntPtr L, int index)
        {
            Lua s = Lua.FromIntPtr(L);
            int old;
            while (refQueue.TryDequeue(out old))
            {
                Unref(old);
            }
            s.PushCopy(index);
            return s.Ref(LuaRegistry.Index);
        }

        /// <summary>Calls the function below nargs arguments with a traceback handler; throws LuaException on error.</summary>
        internal void Call(int nargs, int nresults)
        {
            int func = lua.GetTop() - nargs;
            lua.GetField(LuaRegistry.Index, "tolua_traceback");
            lua.Insert(func);
            LuaStatus status = lua.PCall(nargs, nresults, func);
            lua.Remove(func);
            if (status != LuaStatus.OK)
            {
                string msg = lua.ToString(-1, false) ?? "error object is a " + lua.TypeName(-1) + " value";
                lua.Pop(1);
                throw new LuaException(msg);
            }
        }

        private object[] Run(LuaStatus load, params object[] args)
        {
            int top = lua.GetTop();
            if (load != LuaStatus.OK)
            {
                string msg = lua.ToString(-1, false);
                lua.SetTop(top - 1);
                throw new LuaException(msg);
            }
            return CallResults(top - 1, args);
        }

        /// <summary>Calls the function at top + 1 with the arguments and returns all of its results.</summary>
        internal object[] CallResults(int top, object[] args)
        {
            int n = args == null ? 0 : args.Length;
            lua.CheckStack(n + 4);
            for (int i = 0; i < n; i++)
            {
                ToLua.Push(lua.Handle, args[i]);
            }
            try
            {
                Call(n, -1);
                object[] results = new object[lua.GetTop() - top];
                for (int i = 0; i < results.Length; i++)
                {
                    results[i] = ToLua.ToVarObject(lua.Handle, top + 1 + i);
                }
                return results;
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        private int MetaOf(Type t)
        {
            int reference;
            if (metaCache.TryGetValue(t, out reference))
            {
                return reference;
            }
            reference = fallbackRef;
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (classRefs.TryGetValue(b, out reference))
                {
                    break;
                }
                reference = fallbackRef;
            }
            metaCache[t] = reference;
            return reference;
        }

        private static KeraLua.LuaFunction Keep(LuaCSFunction func)
        {
            KeraLua.LuaFunction fn = L =>
            {
                try
                {
                    return func(L);
                }
                catch (Exception e)
                {
                    return LuaDLL.toluaL_exception(L, e);
                }
            };
            lock (keep)
            {
                keep.Add(fn);
            }
            return fn;
        }

        private static int Log(IntPtr L)
        {
            UnityEngine.Debug.Log(Lua.FromIntPtr(L).ToString(1, false));
            return 0;
        }

        private static int Collect(IntPtr L)
        {
            LuaState state = Get(L);
            object obj = state.ToObject(L, 1);
            int id = System.Runtime.InteropServices.Marshal.ReadInt32(Lua.FromIntPtr(L).ToUserData(1));
            int current;
            state.objects.Remove(id);
            if (obj != null && state.objectIds.TryGetValue(obj, out current) && current == id)
            {
                state.objectIds.Remove(obj);
            }
            return 0;
        }

        public void Dispose()
        {
            if (lua == null)
            {
                return;
            }
            IntPtr handle = lua.Handle;
            lua.Close();
            states.Remove(handle);
            lua = null;
            objects.Clear();
            objectIds.Clear();
        }
    }
}
