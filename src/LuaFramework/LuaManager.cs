using System;
using UnityEngine;
using LuaInterface;

namespace LuaFramework
{
    /// <summary>
    /// Owns the Lua VM: binds the wrapped classes, runs the entry script from LuaConst.luaDir and
    /// calls script functions by their dotted global name.
    /// </summary>
    public class LuaManager : SingletonMonoBehaviour<LuaManager>
    {
        private LuaState lua;

        public void InitStart()
        {
            lua = new LuaState();
            LuaBinder.Bind(lua);
            lua.AddSearchPath(LuaConst.luaDir);
            DoFile("main.lua");
        }

        /// <summary>Runs a script file (a name under the search path or a full path); returns its results, or null after logging its error.</summary>
        public object[] DoFile(string filename)
        {
            try
            {
                return lua.DoFile(filename);
            }
            catch (LuaException e)
            {
                OutLog.Error(this, e.Message);
                return null;
            }
        }

        /// <summary>Calls a global function such as "LoginController.BeginLogin"; returns its results, or null after logging an error.</summary>
        public object[] CallFunction(string funcName, params object[] args)
        {
            LuaFunction func = lua == null ? null : lua.GetFunction(funcName);

            if (func == null)
            {
                OutLog.Error(this, "lua function not found: " + funcName);
                return null;
            }

            try
            {
                return func.Call(args);
            }
            catch (LuaException e)
            {
                OutLog.Error(this, e.Message);
                return null;
            }
            finally
            {
                func.Dispose();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (lua != null)
            {
                lua.Dispose();
                lua = null;
            }
        }
    }
}
