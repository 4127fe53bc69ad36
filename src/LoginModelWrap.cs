/// <summary>
/// Exposes LoginModel to Lua scripts through the ToLua binding library, with one static callback
/// here for each constructor, method and property accessor that Lua can reach. Register declares
/// LoginModel as a Lua class with BaseModel&lt;LoginModel&gt; as its base type, then attaches every
/// callback under the name Lua code uses. Each callback reads its arguments from the Lua stack,
/// forwards the call to the LoginModel instance, pushes any result and returns how many values it
/// pushed, as the Lua C function contract requires. Each callback catches C# exceptions and hands
/// them to toluaL_exception, so failures surface in Lua as errors. Properties registered with a
/// null setter can be read from Lua but not assigned.
/// </summary>
public class LoginModelWrap {
    public LoginModelWrap() { }

    /// <summary>
    /// Every RegFunction and RegVar call must sit between BeginClass and EndClass, which bracket
    /// the class being described; the order among them does not matter.
    /// </summary>
    public static void Register(LuaInterface.LuaState L) {
        // The second argument registers BaseModel<LoginModel> as the base type of the Lua-side
        // LoginModel class.
        L.BeginClass(typeof(LoginModel), typeof(BaseModel<LoginModel>), null);
        L.RegFunction("GetAccountCache", new LuaInterface.LuaCSFunction(GetAccountCache));
        L.RegFunction("SaveSetting", new LuaInterface.LuaCSFunction(SaveSetting));
        // New is mapped to _CreateLoginModel, so Lua builds instances with LoginModel.New() rather
        // than calling the C# constructor directly.
        L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateLoginModel));
        // __tostring is the Lua metamethod used by tostring(); it is routed to ToLua's shared
        // helper rather than to a LoginModel-specific callback.
        L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
        // A null setter makes ACCT_ID_KEY read-only from Lua; its getter reads a static member, so
        // it needs no instance on the stack.
        L.RegVar("ACCT_ID_KEY", new LuaInterface.LuaCSFunction(get_ACCT_ID_KEY), null);
        // Each RegVar pairs a get_ callback, run when Lua reads the property, with a set_ callback
        // of the same suffix, run when Lua assigns to it.
        L.RegVar("serverIp", new LuaInterface.LuaCSFunction(get_serverIp), new LuaInterface.LuaCSFunction(set_serverIp));
        L.RegVar("serverPort", new LuaInterface.LuaCSFunction(get_serverPort), new LuaInterface.LuaCSFunction(set_serverPort));
        L.RegVar("IsOpenLoginView", new LuaInterface.LuaCSFunction(get_IsOpenLoginView), new LuaInterface.LuaCSFunction(set_IsOpenLoginView));
        L.RegVar("chatToken", new LuaInterface.LuaCSFunction(get_chatToken), new LuaInterface.LuaCSFunction(set_chatToken));
        L.RegVar("platform", new LuaInterface.LuaCSFunction(get_platform), new LuaInterface.LuaCSFunction(set_platform));
        L.RegVar("CloseServerReason", new LuaInterface.LuaCSFunction(get_CloseServerReason), new LuaInterface.LuaCSFunction(set_CloseServerReason));
        L.RegVar("acctId", new LuaInterface.LuaCSFunction(get_acctId), new LuaInterface.LuaCSFunction(set_acctId));
        // serverListURL, like serverId and serverName below, has no setter, so Lua can read it but
        // never assign it; no set_ callback exists for any of the three.
        L.RegVar("serverListURL", new LuaInterface.LuaCSFunction(get_serverListURL), null);
        L.RegVar("verifyToken", new LuaInterface.LuaCSFunction(get_verifyToken), new LuaInterface.LuaCSFunction(set_verifyToken));
        L.RegVar("platformAccount", new LuaInterface.LuaCSFunction(get_platformAccount), new LuaInterface.LuaCSFunction(set_platformAccount));
        L.RegVar("platformAccountName", new LuaInterface.LuaCSFunction(get_platformAccountName), new LuaInterface.LuaCSFunction(set_platformAccountName));
        L.RegVar("token", new LuaInterface.LuaCSFunction(get_token), new LuaInterface.LuaCSFunction(set_token));
        L.RegVar("serverId", new LuaInterface.LuaCSFunction(get_serverId), null);
        L.RegVar("serverName", new LuaInterface.LuaCSFunction(get_serverName), null);
        // selectedServerInfo is the only property holding an object rather than a string, integer
        // or boolean, so its callbacks use PushObject and CheckObject instead of the primitive
        // push and check functions.
        L.RegVar("selectedServerInfo", new LuaInterface.LuaCSFunction(get_selectedServerInfo), new LuaInterface.LuaCSFunction(set_selectedServerInfo));
        L.RegVar("account", new LuaInterface.LuaCSFunction(get_account), new LuaInterface.LuaCSFunction(set_account));
        L.RegVar("pid", new LuaInterface.LuaCSFunction(get_pid), new LuaInterface.LuaCSFunction(set_pid));
        L.RegVar("userName", new LuaInterface.LuaCSFunction(get_userName), new LuaInterface.LuaCSFunction(set_userName));
        L.RegVar("suid", new LuaInterface.LuaCSFunction(get_suid), new LuaInterface.LuaCSFunction(set_suid));
        L.RegVar("serverJsonBack", new LuaInterface.LuaCSFunction(get_serverJsonBack), new LuaInterface.LuaCSFunction(set_serverJsonBack));
        L.RegVar("loginSuc", new LuaInterface.LuaCSFunction(get_loginSuc), new LuaInterface.LuaCSFunction(set_loginSuc));
        L.RegVar("fightName", new LuaInterface.LuaCSFunction(get_fightName), new LuaInterface.LuaCSFunction(set_fightName));
        // EndClass closes the class description opened by BeginClass.
        L.EndClass();
    }

    /// <summary>
    /// The attribute marks the method as a callback that native Lua code invokes through a function
    /// pointer, as ahead-of-time compiled platforms require for delegates handed to native code.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int _CreateLoginModel(System.IntPtr L) {
        try {
            // lua_gettop gives the number of arguments on the stack. A dot call LoginModel.New()
            // passes zero and succeeds; a colon call LoginModel:New() passes the class table as
            // one argument and takes the error branch.
            int count = LuaInterface.LuaDLL.lua_gettop(L);

            if (count == 0) {
                LoginModel obj = new LoginModel();
                // Returning 1 tells Lua that exactly one value, the newly wrapped instance, was
                // left on the stack as the call's result.
                LuaInterface.ToLua.PushObject(L, obj);
                return 1;
            } else {
                // Any other argument count is rejected with a Lua error carrying this message, and
                // no instance is created.
                return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LoginModel.New");
            }
        } catch (System.Exception e) {
            // Exceptions thrown by the LoginModel constructor become a Lua error here; no custom
            // message is supplied, unlike the property callbacks further down.
            return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetAccountCache(System.IntPtr L) {
        try {
            // Exactly one argument is required: the instance itself, as supplied by a colon call
            // such as model:GetAccountCache(). A dot call that omits the instance, or a call with
            // extra arguments, fails this check.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // CheckObject verifies that index 1 holds a LoginModel before the cast, so a wrong
            // receiver is reported as a type error.
            LoginModel obj = (LoginModel)LuaInterface.ToLua.CheckObject(L, 1, typeof(LoginModel));
            string o = obj.GetAccountCache();
            // The returned string is the call's single result, hence the return of 1.
            LuaInterface.LuaDLL.lua_pushstring(L, o);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int SaveSetting(System.IntPtr L) {
        try {
            // Like GetAccountCache, this must be called with a colon so that the instance is the
            // only argument.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LoginModel obj = (LoginModel)LuaInterface.ToLua.CheckObject(L, 1, typeof(LoginModel));
            obj.SaveSetting();
            // SaveSetting gives nothing back to Lua, so the callback reports zero results.
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_ACCT_ID_KEY(System.IntPtr L) {
        try {
            // Because ACCT_ID_KEY is static, this getter never reads the stack, and it works
            // whether Lua reaches it through the class table or through an instance.
            LuaInterface.LuaDLL.lua_pushstring(L, LoginModel.ACCT_ID_KEY);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_serverIp(System.IntPtr L) {
        // obj is declared outside the try so that the catch block can tell whether the receiver
        // was nil when it picks the error message.
        object obj = null;

        try {
            // Index 1 holds the receiver of the property access. ToObject does no type check. A
            // nil receiver yields null, which the cast below lets through, so the field read then
            // throws NullReferenceException.
            obj = LuaInterface.ToLua.ToObject(L, 1);
            // A receiver of the wrong type fails here with InvalidCastException instead, and by
            // then obj is already non-null.
            LoginModel o = (LoginModel)obj;
            string ret = o.serverIp;
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            // Worked case: with a nil receiver obj stays null, so Lua sees "attempt to index
            // serverIp on a nil value"; with a table or another userdata, obj is set and the
            // exception's own message is reported. Every other property callback below follows
            // this pattern.
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index serverIp on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_serverPort(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            int ret = o.serverPort;
            // serverPort is an int pushed with lua_pushinteger, so Lua receives an integer rather
            // than a string.
            LuaInterface.LuaDLL.lua_pushinteger(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index serverPort on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_IsOpenLoginView(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            bool ret = o.IsOpenLoginView;
            // A C# bool maps directly to a Lua boolean, so reading IsOpenLoginView yields true or
            // false, never nil.
            LuaInterface.LuaDLL.lua_pushboolean(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index IsOpenLoginView on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_chatToken(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.chatToken;
            // The stored chatToken is pushed as it stands; the getter substitutes no default
            // value.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index chatToken on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_platform(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.platform;
            // platform is read-write from Lua; this getter pairs with set_platform further down.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index platform on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_CloseServerReason(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.CloseServerReason;
            // CloseServerReason is pushed unchanged as a Lua string.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index CloseServerReason on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_acctId(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            int ret = o.acctId;
            // acctId is stored as an int, so Lua reads back the truncated whole number that
            // set_acctId stored, never a fraction.
            LuaInterface.LuaDLL.lua_pushinteger(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index acctId on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_serverListURL(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.serverListURL;
            // The only access Lua has to serverListURL is through this getter, since Register gave
            // it no setter.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index serverListURL on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_verifyToken(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.verifyToken;
            // verifyToken is returned as a plain string, with no transformation on the way out.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index verifyToken on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_platformAccount(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.platformAccount;
            // platformAccount pairs with set_platformAccount, which accepts only values passing
            // CheckString.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index platformAccount on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_platformAccountName(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.platformAccountName;
            // platformAccountName is pushed exactly as stored.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index platformAccountName on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_token(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.token;
            // token is returned unchanged as a Lua string.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index token on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_serverId(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.serverId;
            // serverId is a string field, not a number, so Lua receives it as a string, for
            // example "12" rather than 12; Register makes it read-only.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index serverId on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_serverName(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.serverName;
            // serverName is read-only from Lua, like serverId, because Register passes a null
            // setter for it.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index serverName on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_selectedServerInfo(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            ServerInfo ret = o.selectedServerInfo;
            // PushObject wraps the ServerInfo as userdata instead of converting it to a primitive,
            // so Lua can index its own registered members.
            LuaInterface.ToLua.PushObject(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index selectedServerInfo on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_account(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.account;
            // account is pushed exactly as stored on the instance.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index account on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_pid(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.pid;
            // pid is held as a string, so Lua receives a string even when it looks numeric.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index pid on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_userName(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.userName;
            // userName is returned unchanged as a Lua string.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index userName on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_suid(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.suid;
            // suid is held as a string and pushed as one.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index suid on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_serverJsonBack(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.serverJsonBack;
            // serverJsonBack is handed to Lua as a raw string; it is not parsed here.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index serverJsonBack on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_loginSuc(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            bool ret = o.loginSuc;
            // loginSuc is a bool, so Lua sees true or false.
            LuaInterface.LuaDLL.lua_pushboolean(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index loginSuc on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_fightName(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            string ret = o.fightName;
            // fightName is the last getter; it uses the same nil-receiver error handling as the
            // others.
            LuaInterface.LuaDLL.lua_pushstring(L, ret);
            return 1;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index fightName on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_serverIp(System.IntPtr L) {
        object obj = null;

        try {
            // Index 1 is the receiver and index 2 the value being assigned, as in model.serverIp =
            // "...".
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // CheckString validates index 2 before anything is written, so a rejected value leaves
            // serverIp unchanged.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.serverIp = arg0;
            // Setters return 0 because an assignment gives no value back to Lua.
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index serverIp on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_serverPort(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // luaL_checknumber yields a double and the cast truncates toward zero, so 8080.9 is
            // stored as 8080 and -1.5 as -1; in an unchecked context, C# leaves the result
            // unspecified for a double outside the int range.
            int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            o.serverPort = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index serverPort on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_IsOpenLoginView(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // luaL_checkboolean reads index 2 as a boolean, and the check runs before
            // IsOpenLoginView is touched.
            bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
            o.IsOpenLoginView = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index IsOpenLoginView on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_chatToken(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // chatToken is assigned only after CheckString accepts index 2.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.chatToken = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index chatToken on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_platform(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // The platform value is validated as a string before the field is written.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.platform = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index platform on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_CloseServerReason(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // CloseServerReason follows the same check-then-assign order as the other string
            // setters.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.CloseServerReason = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index CloseServerReason on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_acctId(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // The same truncation applies to acctId: assigning 12345.0 stores 12345, and assigning
            // 7.99 stores 7.
            int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            o.acctId = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index acctId on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_verifyToken(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // verifyToken is written only once CheckString accepts index 2.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.verifyToken = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index verifyToken on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_platformAccount(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // platformAccount follows the check-then-assign order, so a rejected value leaves the
            // old one in place.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.platformAccount = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index platformAccount on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_platformAccountName(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // platformAccountName is validated as a string before it is stored.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.platformAccountName = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index platformAccountName on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_token(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // token is assigned only after index 2 passes CheckString.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.token = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index token on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_selectedServerInfo(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // CheckObject requires index 2 to hold a ServerInfo before the assignment; any other
            // type raises an error and leaves selectedServerInfo as it was.
            ServerInfo arg0 = (ServerInfo)LuaInterface.ToLua.CheckObject(L, 2, typeof(ServerInfo));
            o.selectedServerInfo = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index selectedServerInfo on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_account(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // account is written only after CheckString accepts index 2.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.account = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index account on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_pid(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // pid is stored as a string, matching its getter.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.pid = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index pid on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_userName(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // userName follows the same validate-then-assign order.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.userName = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index userName on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_suid(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // suid is validated as a string before the field is written.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.suid = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index suid on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_serverJsonBack(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // serverJsonBack is stored as the raw string; no parsing happens here.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.serverJsonBack = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index serverJsonBack on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_loginSuc(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // loginSuc accepts only a value that luaL_checkboolean accepts at index 2.
            bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
            o.loginSuc = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index loginSuc on a nil value" : e.Message);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_fightName(System.IntPtr L) {
        object obj = null;

        try {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            LoginModel o = (LoginModel)obj;
            // fightName is the last setter; like the others, it writes only after validation and
            // reports a nil receiver with its own message.
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            o.fightName = arg0;
            return 0;
        } catch (System.Exception e) {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index fightName on a nil value" : e.Message);
        }
    }
}
