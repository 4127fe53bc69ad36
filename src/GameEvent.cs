/*
 * Lists the string names of game events, such as movement, scene entry and exit, sound and UI
 * updates.
 */
using UnityEngine;

public static class GameEvent{
	/// <summary>
	/// The fields are static but not readonly, so any code can reassign an event name at runtime.
	/// </summary>
	public static string Myself_SpeedUp = "Myself_SpeedUp";
	public static string Myself_InitedBody = "Myself_InitedBody";
	public static string Snake_CanMove = "Snake_CanMove"; //设置了方向后才能移动 

	/// <summary>
	/// The value drops the UI_ prefix, so code that matches by string must use "Open_LoginView",
	/// not the field name.
	/// </summary>
	public static string UI_Open_LoginView = "Open_LoginView";
	public static string UI_Gm_UseGm = "UI_Gm_UseGm";
	public static string UI_Gm_SelectGm = "UI_Gm_SelectGm";

	public static string Sound_UpdatePitch = "Sound_UpdatePitch";

	public static string Scene_Enter = "Scene_Enter";
	public static string Scene_Leave = "Scene_Leave";

	public static string Update_Follow = "Update_Follow";

	public static string Myself_Leave_Scene = "Myself_Leave_Scene";

	public static string Exit_Watch = "Exit_Watch";//退出围观

	//KB模式下创建房间或进入房间
	public static string Enter_Friend_Room = "Enter_Friend_Room";

	//开启光环
	public static string Update_Theme = "Update_Theme";

	//大光球被吃**
	public static string BigLight_Eaten = "BigLight_Eaten";

	//返回到登录页面刷新
	public static string Return_LoginView = "Return_LoginView";

	//有新贴图被相应
	public static string Receive_New_Stamp = "Receive_New_Stamp";

	//切换账号完成 容错处理 防止重复发送包
	public static string Switch_User_Complete = "Switch_User_Complete";
}
