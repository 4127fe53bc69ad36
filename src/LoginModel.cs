/*
 * Holds login session data as a BaseModel singleton: credentials and tokens set by other code, the
 * selected server, and server values picked by AppStart.ServerType. The account is persisted
 * through PlayerPrefs under a key that joins Application.dataPath with acctId; SaveSetting writes
 * it and GetAccountCache reads it back.
 */
using UnityEngine;
using System.Collections.Generic;

//登录界面的数据...
public class LoginModel : BaseModel<LoginModel>
{
    public bool IsOpenLoginView = false;

    //服务器地址
    public string serverIp = "172.16.11.119";
    public int serverPort = 10022;
    public string platform = "pellador";
    public string CloseServerReason = string.Empty;

    public const string ACCT_ID_KEY = "acctId";

    /// <summary>
    /// ServerType 1 selects its own list; 0, 2, 3 and any other value share one list.
    /// </summary>
    public string serverListURL
    {
        get
        {
            switch (AppStart.ServerType)
            {
                case 0:
                    return "http://s999-game.example/server_list.php";
                case 1:
                    return "http://s1001-game.example/server_list.php";
                case 2:
                    return "http://s999-game.example/server_list.php";
                case 3:
                    return "http://s999-game.example/server_list.php";
                default:
                    return "http://s999-game.example/server_list.php";
            }

        }
    }
    private string _token = string.Empty;
    private string _suid = string.Empty;
    private string _serverId;

    private string _verifyToken;
    public string chatToken;
    public string verifyToken
    {
        get { return _verifyToken; }
        set { _verifyToken = value; }
    }

    public string platformAccount { get; set; }
    public string platformAccountName { get; set; }
    public string token
    {
        get { return _token; }
        set { _token = value; }
    }
    /// <summary>
    /// ServerType 1 yields "1001" and every other value "999"; serverName follows the same choice
    /// with an "s" prefix.
    /// </summary>
    public string serverId
    {
        get
        {
            switch (AppStart.ServerType)
            {
                case 0:
                    return "999";

                case 1:
                    return "1001";

                default:
                    return "999";
            }

        }
    }

    public string serverName
    {
        get
        {
            switch (AppStart.ServerType)
            {
                case 0:
                    return "s999";

                case 1:
                    return "s1001";

                default:
                    return "s999";
            }

        }
    }
    private List<ServerInfo> _serverList = new List<ServerInfo>();
    private ServerInfo gameServer;
    public ServerInfo selectedServerInfo { get; set; }
    public string account { get; set; }
    public string pid { get; set; }
    public string userName { get; set; }
    public string suid
    {
        get { return _suid; }
        set { _suid = value; }
    }

    public int acctId;	//固定32位...

    public string serverJsonBack { get; set; }

    public bool loginSuc { get; set; }

    public string fightName { get; set; }



    public string GetAccountCache()
    {
        // Returns PlayerPrefs' default string when SaveSetting has never run under this data path.
        return PlayerPrefs.GetString(GetKey(ACCT_ID_KEY));
    }

    /// <summary>
    /// 插入用户账号信息
    /// </summary>
    public void SaveSetting()
    {
        PlayerPrefs.SetString(GetKey(ACCT_ID_KEY), account);
        // Save writes the preference to disk now instead of waiting for a normal application exit.
        PlayerPrefs.Save();
    }

    private string GetKey(string key)
    {
        // For a data path D the key is "D:acctId", so builds installed at different paths keep
        // separate cached accounts.
        return Application.dataPath + ":" + key;
    }
}
