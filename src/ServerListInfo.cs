using System;
using UnityEngine;

/// <summary>
/// Field names match the server list JSON keys so it can deserialize directly. Ports and state come
/// as strings.
/// </summary>
[Serializable]
public class Server
{
    /// <summary>
    /// 服务器id 
    /// </summary>
    public string server_id;
    /// <summary>
    /// 服务器名字 s1
    /// </summary>
    public string server_name;
    /// <summary>
    /// 服务器ip
    /// </summary>
    public string ip;
    /// <summary>
    /// 服务器端口
    /// </summary>
    public string port;
    /// <summary>
    /// bgp ip
    /// </summary>
    public string bgp_ip;
    /// <summary>
    /// bgpp端口
    /// </summary>
    public string bgp_port;
    /// <summary>
    /// 服务区状态 0:正常运行 1: 测试中 2:尚未开启 3:维护中 4:新服 5:火爆
    /// </summary>
    public string state;
}
/// <summary>
/// Top-level server list response; code 0 means success.
/// </summary>
[Serializable]
public class ServersInfo
{
    /// <summary>
    /// 成功返回 0
    /// </summary>
    public int code;
    /// <summary>
    /// 1平台维护 0维护结束
    /// </summary>
    public int error;
    /// <summary>
    /// 开服提示语
    /// </summary>
    public string open_tips;
    /// <summary>
    /// 系统维护公告
    /// </summary>
    public string update_tips;
    /// <summary>
    /// 服务器状态
    /// </summary>
    public string flag;
    /// <summary>
    /// 服务器列表
    /// </summary>
    public Server[] server_list;
}

/// <summary>
/// 当前服务器信息
/// </summary>
public class ServerInfo
{
    /// <summary>
    /// 列表中的索引值
    /// </summary>
    public int index;
    /// <summary>
    /// 服务器ID
    /// </summary>
    public string serverId;
    /// <summary>
    /// 服务器名称
    /// </summary>
    public string name;
    /// <summary>
    /// 服务器IP
    /// </summary>
    public string ip;
    /// <summary>
    /// 服务器端口
    /// </summary>
    public int port;

    public int fightPort;
    /// <summary>
    /// BGP IP
    /// </summary>
    public string bgpIp;
    /// <summary>
    /// BGP端口
    /// </summary>
    public int bgpPort;
    /// <summary>
    /// BGP战斗端口
    /// </summary>
    public int bgpFightPort;
    /// <summary>
    /// 服务器状态 : 0:正常 1:维护中 2:新建 3:火爆 4:繁忙 5:流畅 6:尚未开启
    /// </summary>
    public int state;

    public bool isGame;
}
