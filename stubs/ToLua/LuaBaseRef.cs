// Replaces the Lua binding (LuaInterface) on KeraLua: a C# handle on a Lua value kept in the registry.
using System;
using KeraLua;

namespace LuaInterface
{
    public abstract class LuaBaseRef : IDisposable
    {
        protected LuaState state;
        protected int reference;

        protected LuaBaseRef(IntPtr L, int index)
        {
            state = LuaState.Get(L);
            reference = state.NewRef(L, index);
        }

        ~LuaBaseRef()
        {
            if (reference != 0 && state.L != IntPtr.Zero)
            {
                state.DelayUnref(reference);
            }
        }

        /// <summary>Pushes the value; throws once the VM is closed.</summary>
        public void Push()
        {
            if (state.L == IntPtr.Zero || reference == 0)
            {
                throw new LuaException("the Lua state is closed");
            }
            Lua.FromIntPtr(state.L).RawGetInteger(LuaRegistry.Index, reference);
        }

        public void Dispose()
        {
            if (reference != 0)
            {
                state.Unref(reference);
                reference = 0;
            }
            GC.SuppressFinalize(this);
        }
    }
}
