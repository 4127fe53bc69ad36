/*
 * Base for singleton UI views. LoadView fetches the prefab named by prefabName, and
 * LoadViewCallback instantiates it under the view's layer, indexes every descendant by name, runs
 * Init and, if the view was opened meanwhile, runs the open hooks. OpenView marks the view open
 * and either starts that load or reactivates the existing object. CloseView runs the close hook,
 * unregisters data updates and hides the object, destroying it when isDestory is true. The
 * isOpened flag lets an open or close issued during an async load take effect once the prefab
 * arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseView<T> : Singleton<T> where T : new()
{
	//是否打开
	public bool isOpened = false;
	//是否加载了
	protected bool isLoaded = false;
	//是否已经初始化了
	protected bool isInited = false;
	//是否第一次打开
	protected bool isFirstOpen = true;
	//第二次以上打开
	protected bool isSecondOpen = false;
	
	//加载游戏对象
	protected string path;

	private GameObject mGameObject;
	public Transform transform { get; private set; }
	public RectTransform rectTransform { get; private set; }
	/// <summary>
    /// 是否全屏界面
    /// </summary>
	public virtual bool isFullUI { get { return false; } }
	//是否需要显示 遮罩背景
	public virtual bool isNeedShowBg { get { return false; } }

    /// <summary>
    /// 二级界面,互斥
    /// </summary>
    public virtual bool isMutexUI { get { return false; } }

    /// <summary>
    /// 是否在AssetBundle里
    /// </summary>
    public virtual bool isAssetBundle { get { return true; } }

    /// <summary>
    /// 是否异步加载Asset
    /// </summary>
    public virtual bool isAsyncLoad { get { return true; } }

    //界面关闭时 是否销毁对象 Destory被调用
    public virtual bool isDestory { get { return false; } }

    //界面打开时 是否 隐藏主界面
    public virtual bool isCloseMainUI { get { return true; } }
    //对象名称  必须和 预设 名称一致
    public virtual string prefabName { get { return null; } }
	//枚举 对象名称
	public virtual string viewName { get { return null; } }
	//对象类型
	public virtual ViewType viewType { get { return ViewType.NormalView; } }
	//对象所在层级
	public virtual Transform layer { get { return ViewManager.PopLayer; } }

    //关闭界面时是否刷新上一最顶层的界面
    public virtual bool isNeedUpdateLastTopUIWhenClose { get { return true; } }

	//当前对象的游戏对象
	public GameObject gameObject
	{
		get
		{
			return mGameObject;
		}
		set
		{
			// A value is accepted only while no object is held, so a loaded view keeps its
			// instance; Unity's equality treats a destroyed object as null, so a new instance can
			// be assigned after DestoryHelp.
			if (null == mGameObject && null != value)
			{
				mGameObject = value;
				transform = mGameObject.transform;
			}
		}
	}

	/// <summary>
	/// Filled by FillNameData from the instantiated prefab and read by FindTransform and the
	/// component helpers.
	/// </summary>
	protected Dictionary<string, Transform> m_name2transform = new Dictionary<string, Transform>();
	protected Dictionary<string, int> m_name2chineseId = new Dictionary<string, int>();

	//update
	public virtual void Update()
	{

	}

	/// <summary>
	/// 界面销毁
	/// </summary>
	public virtual void Destory()
	{
        
	}
	/// <summary>
	/// 界面设置为on时
	/// </summary>
	public virtual void SetActiveCallback()
	{
		
	}

	/// <summary>
	/// 界面隐藏时
	/// </summary>
	public virtual void HideCallback()
	{
		
	}

    /// <summary>
	/// 注册数据更新
	/// </summary>
	public virtual void RegisterUpdateHandler() {

	}

    /// <summary>
    /// 取消注册数据更新
    /// </summary>
	public virtual void CancelUpdateHandler()
	{

	}

	///<summary>
    ///数据刷新的回调
    ///<param name="sender">由什么样的消息触发的</param>
    ///<param name="code">消息码,在当前界面代表的顺位信息</param>
    ///</summary>
    public virtual void DataUpdate(object sender, int code)
    { 

    }

    /// <summary>
    /// The callback is kept until OpenViewHelp runs, either at once when the object exists or after
    /// the prefab loads; a second OpenView before then replaces it.
    /// </summary>
    public virtual void OpenView(float duration = 0, System.Action callback = null)
    {
		this.openViewCallback = callback;
        ShowView(duration);
    }

    public virtual void CloseView(float duration = 0)
    {
        // isOpened is cleared even before the prefab exists, so a load still in flight leaves the
        // new object inactive and skips the open hooks.
        isOpened = false;
        if (gameObject != null)
        {
            HanderBeforeCloseView();
            CancelUpdateHandler();
            CloseViewHelp(duration);      
        }
    }

    public virtual void LoadView(System.Action callback = null)
	{
        this.loadedViewCallback = callback;
        // isLoaded is set when a load starts, not when it ends, so a repeated call during an async
        // load only replaces the pending callback and starts no second load; the callback runs at
        // once only when gameObject exists.
        if(isLoaded)
        {
            if (null != this.loadedViewCallback && gameObject != null)
            {
                this.loadedViewCallback();
            }
            return;
        }
        isLoaded = true;
		path = prefabName + ".unity3d";
        AssetManager.Instance.LoadAsset<GameObject>(path, LoadViewCallback, viewName, false, this.isAsyncLoad);
    }

    public virtual void AutoUpdateWhenTopClose()
	{
		// Needs a loaded view because it reads gameObject.name; it reruns only
		// HanderAfterOpenView, not RegisterUpdateHandler or the open callback.
		OutLog.Debug(null, "UpdateViewWhenTopClose:" + gameObject.name);
		HanderAfterOpenView();
    }

    private System.Action loadedViewCallback;
	private System.Action openViewCallback;

	protected virtual void Init()
	{

	}

    protected virtual void HanderAfterOpenView()
    {

    }

    protected virtual void HanderBeforeCloseView()
    {

    }

    protected virtual void LoadViewCallback(GameObject prefab)
    {
        if (null == prefab)
            return;

        gameObject = GameObject.Instantiate(prefab);
        // Names are indexed before Init so that Init can already use FindTransform and the
        // component helpers.
        FillNameData(transform);
        
        Init();
        
		isInited = true;
		// Activation follows isOpened, so a CloseView issued during the load keeps the object
		// hidden.
		gameObject.SetActive(isOpened);
		// After parenting, position, anchored position, scale and both offsets are reset so the
		// rect lies exactly on its anchors inside the layer.
		transform.SetParent(layer);
		transform.localPosition = Vector3.zero;

		rectTransform = transform as RectTransform;
		rectTransform.anchoredPosition = Vector2.zero;
		transform.localScale = Vector3.one;
		rectTransform.offsetMax = Vector2.zero;
		rectTransform.offsetMin = Vector2.zero;
		if (isOpened)
			OpenViewHelp();

		if (null != this.loadedViewCallback)
		{
            this.loadedViewCallback();
            this.loadedViewCallback = null;
        }
    }

    private void ShowView(float alphaDuration = 0)
    {
        isOpened = true;
        if (gameObject == null)
        {
            LoadView();
        }
        else
        {
            gameObject.SetActive(true);
            OpenViewHelp();
        }
    }

    private void OpenViewHelp()
    {
        RegisterUpdateHandler();
        HanderAfterOpenView();

        // The open callback fires after registration and the open hook, then is cleared so a later
        // reopen without a new callback does not repeat it.
        if (null != this.openViewCallback)
        {
            this.openViewCallback();
            this.openViewCallback = null;
        }
    }

    private void DestoryHelp()
    {
        if (gameObject != null)
        {
            // UnloadUnusedAssets frees assets no longer referenced, and clearing isLoaded makes
            // the next LoadView fetch the prefab again.
            GameObject.Destroy(gameObject);
            Resources.UnloadUnusedAssets();
            isLoaded = false;
        }
    }

    protected virtual void CloseViewHelp(float duration = 0)
    {
        if (gameObject)
        {
			if(duration <= 0)
            	gameObject.SetActive(false);
        } 
        if (isDestory)
        {
            Destory();
            DestoryHelp();
            isLoaded = false;
        }
    }

    //加载名称对应关系
    private void FillNameData(Transform rootTransform)
    {
        // Walks depth-first with the root excluded and keeps the first Transform seen per name:
        // with children A and B each holding a "Label", "Label" maps to A's child.
        for (int i = 0; i < rootTransform.childCount; ++i)
        {
            Transform childTransform = rootTransform.GetChild(i);
            string trName = childTransform.name;

            if (!m_name2transform.ContainsKey(trName))
            {
                m_name2transform.Add(trName, childTransform);
            }

            FillNameData(childTransform);
        }
    }

    //提供查询方法
    //查找子对象
    protected Transform FindTransform(string transformName)
    {
        if (m_name2transform.ContainsKey(transformName))
        {
            return m_name2transform[transformName];
        }

        OutLog.Error(this, "cannot find " + transformName);
        return null;
    }

    //查找组件
    protected V FindComponent<V>(string name) where V : Component
    {
        Transform trans = this.FindTransform(name);
        if (trans == null)
        {
            return null;
        }

        return trans.GetComponent<V>();
    }

    protected V FindComponentInChildren<V>(string name) where V : Component
    {
        Transform trans = this.FindTransform(name);
        if (trans == null)
        {
            return null;
        }

        // The search includes inactive objects and the named Transform itself; the first element
        // returned is used.
        V[] list = trans.GetComponentsInChildren<V>(true);
        if (list.Length == 0)
        {
            return null;
        }

        return list[0];
    }

    //用于本地化
    protected void SetLanguageId(string name, int id)
    {
        m_name2chineseId[name] = id;
    }

    protected void SetLanguageId(Text lable, int id)
    {
        // Keys by the Text's object name, so two labels with the same name share one id.
        SetLanguageId(lable.transform.name, id);
    }

    protected int GetLanguageId(string name)
    {
        if (m_name2chineseId.ContainsKey(name))
        {
            return m_name2chineseId[name];
        }

        return 0;
    }

    protected int GetLanguageId(Text label)
    {
        return GetLanguageId(label.transform.name);
    }
}
