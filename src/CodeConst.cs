/*
 * Defines the string codes for load, login, network, voice and fight problems, and turns a code
 * into the message shown to the player. GetCodeShowMsg is the only logic: it switches on the code,
 * gives one shared prompt to codes that lead to the same action, and falls back to the bare code
 * for anything it does not list. A new code therefore needs a case here before it gets a readable
 * prompt.
 */
using System.Collections.Generic;


public class CodeConst{
	//加载配置失败　－－－ 已游戏不能玩
	public const string C1000_LoadCfgFail = "1000";
	//sdk登录的时候，msg是用sdk返回的msg
	public const string C1100_SDKLoginFail= "1100";

	//验证明文返回1000
	public const string C1101_AccountVerifyFail_Server1000 = "1101";
	//网路切换
	public const string C1102_NetConnectFail_Off = "1102";
	//20s重连
	public const string C1103_NetConnectFail_20s = "1103";
	//暂离游戏超过几分钟
	public const string C1104_PauseTooLong_3min = "1104";
	//心跳包检测不通
	public const string C1105_NetConnectFail_Tick = "1105";
	//验证返回78错误
	public const string C1106_AccountVerifyFail_Server78 = "1106";
	//验证HTTP出错
	public const string C1107_AccountVerifyFail_Http = "1107";
	//选服验证返回错误
	public const string C1108_SelectedVerifyFail_Server = "1108";
	//选服验证http出错
	public const string C1109_SelectedVerifyFail_Http = "1109";
	//获取服务器列表代码出错
	public const string C1110_ServerListFail_Server = "1110";
	//服务器列表http出错
	public const string C1111_ServerListFail_Http = "1111";
	//loading阶段反应过慢
	public const string C1112_Loading99 = "1112";
	//未经选服就开始游戏
	public const string C1113_AccountNotVerify = "1113";

	//bgp连接上服
	public const string C1200_BGPStart = "1200";
	//bgp上服失败 ->无法ping到
	public const string C1201_BGPFailed = "1201";
	//开屏加载时间过长
	public const string C1202_StartUpTime_10s = "1202";
	//进入场景，报文未回包
	public const string C1203_EnterScene_99 = "1203";
	//登录流程的20%，报文未返回
	public const string C1204_EnterGame_99= "1204";
	//延迟300ms
	public const string C1205_Delay_300ms = "1205";
	//进入场景5s未回包
	public const string C1206_EnterScene_5s = "1206";

	//语音失败
	public const string C1207_Voice_Error = "1207";
	//上传语音失败
	public const string C1208_UploadVoice_Failed = "1208";
	//下载语音失败
	public const string C1209_DownloadVoice_Failed = "1209";
	//下载图片失败
	public const string C1210_DownloadImg_Failed = "1210";
	//重试后下载语音失败
	public const string C1211_DownloadVoice_Failed = "1211";
	//下载语音成功
	public const string C1212_DownloadVoice_Sucess = "1212";
	//死亡无动画
	public const string C1213_DEAD_NO_ENDVIEW = "1213";
	//复活失败
	public const string C1214_Relive_Failed = "1214";

	//战斗延时10s
	public const string C5010_FightDelay = "10";
	//100个战斗包平均延迟300ms
	public const string C5011_FightAvgDelay_300ms = "11";
	//超过300ms的包>=30%
	public const string C5012_FightDelay_300ms = "12";
	//100个战斗包平均延迟500ms
	public const string C5013_FightAvgDelay_500ms = "13";
	//超过500ms的包>=30%
	public const string C5014_FightDelay_500ms = "14";
	//战斗
	public const string C5015_FightSocket_Close = "15";
	//Ping值长超300
	public const string C5016_Ping_300ms = "16";
	//Ping长超500
	public const string C5017_Ping_500ms = "17";
	//150ms
	public const string C5018_FightAvgDelay_150ms = "18";
	/// <summary>
	/// Unlike the four-digit codes above, the C50xx constants hold two-digit values from "10" to
	/// "20", so a code string must be matched against these values, not the number in the name.
	/// </summary>
	public const string C5019_FightDelay_150ms = "19";
	public const string C5020_1430Relive = "20";



	public const int MIN_UPLOAD_START_TIME = 10;
	public const int MIN_UPLOAD_LOAD_SCENE_TIME = 10;
	public const int MIN_DELAY = 300;


	private static Dictionary<string, int> hb;

	/// <summary>
	/// msg is used only by the load-config and SDK-login cases, which append it on a second line;
	/// every other case ignores it. The code itself appears in full-width parentheses so the player
	/// can quote it.
	/// </summary>
	public static string GetCodeShowMsg(string code, string msg = ""){
		switch (code) {
			case C1000_LoadCfgFail:
				return string.Format ("网络不良或其他原因, 加载配置失败, 请尝试重启游戏（{0}）\n{1}", code, msg);
			case C1100_SDKLoginFail:
				return string.Format ("账号登录失败，请重新登录\n（{0}）\n{1}", code, msg);

			// Three verification failures share one relogin prompt that still shows the specific
			// code, e.g. C1106 gives the prompt containing "1106".
			case C1101_AccountVerifyFail_Server1000:
			case C1106_AccountVerifyFail_Server78:
			case C1107_AccountVerifyFail_Http:
				return string.Format ("账号验证失败，请重新登录\n（{0}）", code);
			case C1102_NetConnectFail_Off:
			case C1105_NetConnectFail_Tick:
				return string.Format ("网络已断开，请重新登录\n（{0}）", code);
			case C1103_NetConnectFail_20s:
				return string.Format ("重连失败，请重新登录\n（{0}）", code);
			case C1104_PauseTooLong_3min:
				return string.Format ("离开时间过长，请重新登录\n（{0}）", code);

			case C1108_SelectedVerifyFail_Server:
			case C1109_SelectedVerifyFail_Http:
				return string.Format ("选服验证失败，请重新选择服务器试试\n（{0}）", code);
			case C1113_AccountNotVerify:
				return string.Format ("账号未验证，请重新登录\n（{0}）", code);
			// Codes with no case, such as the BGP, voice and fight codes, come back as the code
			// alone; concatenating with string.Empty also turns a null code into an empty string.
			default:
				return string.Empty + code;
		}
	}
}
