using UnityEngine;
using Com.Data;

/// <summary>
/// Feature and debug switches; the repear numbers in the comments identify each switch in its
/// configuration.
/// </summary>
public class TSwitch : TData {
	/// <summary>
	/// 开放服务器验证的开关 0:不忽略，正常验证，若验证失败则重登录repear="1"
	/// PAYHP的profile随机服忽略
	/// </summary>
	public bool ingoreServerState{get;set;}
    /// <summary>
    /// 开启fps，repear="2"
    /// </summary>
    public  bool isOpenFps { get; set; }
    /// <summary>
    /// 查看/关闭查看本地debug，repear="3"
    /// </summary>
    public  bool isOpenViewDebug { get; set; }
    /// <summary>
    /// 查看/关闭采集，repear="4"
    /// </summary>
    public  bool isOpenStat { get; set; }
    /// <summary>
    /// 开启自动功能，repear="5"
    /// </summary>
    public  bool isOpenAuto { get; set; }
    /// <summary>
    /// 开启商务通统计，repear="6"
    /// </summary>
    public  bool isOpenTrack { get; set; }
    /// <summary>
    /// 开启ping值显示，repear="7"
    /// </summary>
    public  bool isOpenPing { get; set; }
    /// <summary>
    /// 开启数据上报功能，repear="8"
    /// </summary>
    public  bool isOpenData { get; set; }
    /// <summary>
    /// 开启显示红线与屠杀相关统计的功能，repear="9"
    /// </summary>
    public bool isOpenDrawLine { get; set; }
    /// <summary>
    /// 屏蔽GM工具的显示，repear="10"
    /// </summary>
    public bool isDontShowGm { get; set; }
    /// <summary>
    /// 显示头像框ai按钮，repear="12"
    /// </summary>
    public bool isShowAiBtn { get; set; }
    /// <summary>
    /// 游戏内反馈，repear="13"
    /// </summary>
    public bool isReportBug { get; set; }
    /// <summary>
    /// 上报日志会调用该开关打印命令，repear="14"
    /// </summary>
    public bool isPrintCmd { get; set; }
    /// <summary>
    /// 初始化TableName, repear="15"
    /// </summary>
    public bool isOpenNameInfo { get; set; }
    /// <summary>
    /// 领地战是否开空间死，配置方式参考cmdrepear="16"
    /// </summary> 
    public bool isOpenSpaceDead { get; set; }

    /// <summary>
    /// This is the only switch here with no repear number given.
    /// </summary>
    public bool isCloseOutLog { get; set; }
    /// <summary>
    /// 上报日志的数字repear="18"
    /// </summary>
    public int reportLogTime { get; set; }
    /// <summary>
    /// 上报用户操作日志时间selected character>1s2_login>enterworldrepear="19"
    /// </summary>
    public int uploadLogTime { get; set; }
    /// <summary>
    /// 默认蛇的儿皮肤repear="20"
    /// </summary>
    public int defaultSnakeId { get; set; }
    /// <summary>
    /// 登录，账号的suid
    /// </summary>
    public string loginSuid { get; set; }
    /// <summary>
    /// 登录，账户先
    /// </summary>
    public string loginAccount { get; set; }
    //经纬度
    public string longtitudeAndLatitude { get; set; }
}
