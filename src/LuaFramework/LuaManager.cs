using System;
using UnityEngine;

namespace LuaFramework
{
    public class LuaManager : SingletonMonoBehaviour<LuaManager>
    {
        public void InitStart()
        {
            throw new NotImplementedException("being written");
        }

        public object[] CallFunction(string funcName, params object[] args)
        {
            throw new NotImplementedException("being written");
        }
    }
}
