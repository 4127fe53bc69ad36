/*
 * Shows a server picker that downloads a JSON server list, fills a dropdown with one option per
 * server plus a final custom entry, and connects World.socket to the chosen address. Init wires
 * the controls and starts the LoadUrl coroutine. When AppStart.ServerType is 1 the list is hidden
 * and the first server is joined automatically by whichever runs second, LoadUrl through isOpened
 * or HanderAfterOpenView through isLoadOver, so the connect happens once both are done. In other
 * modes the player picks or types an address and presses start, and StartContent parses host and
 * port from the input text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LuaFramework;
public class ServerListView : BaseView<ServerListView>
{
    GameObject listGo;
    public InputField inputText;
    public Dropdown serverList;
    private bool isLoadOver = false;

    public MyButton startButton;
    /// <summary>
    /// Null until LoadUrl finishes, after which it always holds a list, empty if the download or
    /// parse failed.
    /// </summary>
    private ServersInfo _serversInfo;

    public override string prefabName
    {
        get { return "ServerListView"; }
    }

    public override ViewType viewType
    {
        get { return ViewType.NormalView; }
    }

    public override bool isFullUI
    {
        get { return true; }
    }

    public override bool isNeedShowBg
    {
        get { return true; }
    }

    public override Transform layer
    {
        get { return ViewManager.PopLayer; }
    }
    protected override void Init()
    {
        listGo = transform.FindChild("List").gameObject;
        inputText = transform.FindChild("List/InputField").GetComponent<InputField>();
        serverList = transform.FindChild("List/ServerList").GetComponent<Dropdown>();
        startButton = transform.FindChild("List/StartButton").GetComponent<MyButton>();
        serverList.onValueChanged.AddListener(OnServerListChange);
        startButton.OnClick = StartContent;
        CoroutineUtil.ExecCoroutine(LoadUrl());
    }
    private void OnServerListChange(int idx)
    {
        // The last option is the custom entry, at index equal to the server count. Picking it
        // leaves the typed address untouched; for example, with 3 servers, index 3 keeps the input
        // text.
        if (idx < _serversInfo.server_list.Length)
        {
            inputText.text = _serversInfo.server_list[idx].ip + ":" + _serversInfo.server_list[idx].port;
        }
    }
    private void StartContent(GameObject go)
    {
        // Empty input does nothing.
        if (inputText.text.Length > 0)
        {
            // As in StartContentOnly, a port that is not a number is logged rather than thrown.
            try
            {
                // The host is the run of letters, digits and dots before the colon, and the port
                // is the digits after it at the end. For example, "host1:8001" gives ip "host1"
                // and port 8001. A missing port makes the parse throw, but serverIp has already
                // been overwritten.
                Singleton<LoginModel>.Instance.serverIp = System.Text.RegularExpressions.Regex.Match(inputText.text, @"^[a-zA-Z\.0-9]+(?=:)").Value;
                Singleton<LoginModel>.Instance.serverPort = System.Int32.Parse(System.Text.RegularExpressions.Regex.Match(inputText.text, @"(?<=:)[0-9]+$").Value);
                World.socket.StartConnect(Singleton<LoginModel>.Instance.serverIp, Singleton<LoginModel>.Instance.serverPort);
            }
            catch (System.Exception e)
            {
                OutLog.Error(this, "请检查服务器配置");
            }
        }
    }
    public void StartContentOnly()
    {
        // Always connects to the first listed server, whatever the dropdown shows; its port is
        // stored as a string and parsed here.
        if (0 < _serversInfo.server_list.Length)
        {
            try
            {
				Singleton<LoginModel>.Instance.serverIp = _serversInfo.server_list[0].ip;
				Singleton<LoginModel>.Instance.serverPort = System.Int32.Parse(_serversInfo.server_list[0].port);
				World.socket.StartConnect(
					Singleton<LoginModel>.Instance.serverIp, Singleton<LoginModel>.Instance.serverPort);
            }
            catch (System.Exception e)
            {
               OutLog.Error(this, "请检查服务器配置");
            }
        }
        else
        {
            OutLog.Error(this, "请检查服务器配置");
        }
    }
    IEnumerator LoadUrl()
    {
        WWW w = new WWW(Singleton<LoginModel>.Instance.serverListURL);
        // Waits for the download to finish, successful or not, before reading the text.
        yield return w;
        // A failed request or a body that is not the list's JSON gives an empty list, so only the
        // custom entry is offered and a typed address still connects.
        try
        {
            _serversInfo = JsonUtility.FromJson<ServersInfo>(w.text);
        }
        catch (System.Exception)
        {
            _serversInfo = null;
        }
        if (_serversInfo == null || _serversInfo.server_list == null)
        {
            OutLog.Error(this, "请检查服务器配置 " + w.error);
            _serversInfo = new ServersInfo();
            _serversInfo.server_list = new Server[0];
        }
        // Server options are appended in list order, so option index i is server_list[i] and the
        // custom entry comes last.
        int count = _serversInfo.server_list.Length;
        for (int i = 0; i < count; i++)
        {
            Dropdown.OptionData dod = new Dropdown.OptionData(_serversInfo.server_list[i].server_name);
            serverList.options.Add(dod);
        }
        Dropdown.OptionData dodEnd = new Dropdown.OptionData("自定义");
        serverList.options.Add(dodEnd);
        serverList.value = 0;
        // Mode 1 only connects if the view is already open; otherwise HanderAfterOpenView does it
        // after isLoadOver is set.
        if (AppStart.ServerType == 1)
        {
            if (isOpened)
            {
                StartContentOnly();
            }
        }
        else
        {
            if (0 < _serversInfo.server_list.Length)
            {
                // The first server prefills the input. With no servers the dropdown is locked,
                // leaving only typed addresses.
                inputText.text = _serversInfo.server_list[0].ip + ":" + _serversInfo.server_list[0].port;
                serverList.interactable = true;
            }
            else
            {
                serverList.interactable = false;
            }
            // Updates the dropdown caption after options were added in code.
            serverList.RefreshShownValue();
        }
        // Set last so HanderAfterOpenView only auto-connects once _serversInfo and the dropdown are
        // filled.
        isLoadOver = true;
    }

    override protected void HanderAfterOpenView()
    {
        // Closes DefaultView as this view appears.
        Singleton<DefaultView>.Instance.CloseView(0);
        if (AppStart.ServerType != 1)
        {
            // The picker is shown only outside mode 1, where the connection is automatic.
            listGo.SetActive(true);
        }
        else
        {
            listGo.SetActive(false);
            if (isLoadOver)
            {
                StartContentOnly();
            }
        }
    }
    
    override protected void HanderBeforeCloseView()
    {
      
    }
}
