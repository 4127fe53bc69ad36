using System;
using LuaInterface;

/// <summary>
/// Registers every wrapped class with Lua. Base classes come first, so a wrap finds its base
/// class registered and the chain continues.
/// </summary>
public static class LuaBinder
{
	public static void Bind(LuaState L)
	{
		UnityEngine_ObjectWrap.Register(L);
		UnityEngine_ComponentWrap.Register(L);
		UnityEngine_BehaviourWrap.Register(L);
		UnityEngine_MonoBehaviourWrap.Register(L);
		AppStartWrap.Register(L);
		Com_Data_TFilterWrap.Register(L);
		Com_Data_TRandomNameWrap.Register(L);
		Com_Net_NetDataWrap.Register(L);
		Com_Net_NetUtilsWrap.Register(L);
		Singleton_LoginModelWrap.Register(L);
		LoginModelWrap.Register(L);
		LuaComponentWrap.Register(L);
		MoveComponentWrap.Register(L);
		Singleton_ServerListViewWrap.Register(L);
		ServerListViewWrap.Register(L);
		ServerTimeWrap.Register(L);
		SettingWrap.Register(L);
		SingletonMonoBehaviour_LuaFramework_LuaManagerWrap.Register(L);
		SliperWrap.Register(L);
		csSoldierGoMgrWrap.Register(L);
	}
}
