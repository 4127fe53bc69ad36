/*
 * Declares a full-screen view whose prefab and bundle are both named DefaultView, placed on
 * ViewManager.DefaultLayer with a background shown; its init, listener and open/close hooks are
 * empty, so it uses BaseView's load, open and close flow as is.
 */
using UnityEngine;

using LuaFramework;

public class DefaultView : BaseView<DefaultView>
{
    public DefaultView()
    {
    }
    public override string prefabName
    {
        get
        {
            return "DefaultView";
        }
    }

    public override ViewType viewType
    {
        get
        {
            return ViewType.NormalView;
        }
    }

    /// <summary>
    /// Overrides BaseView's PopLayer default.
    /// </summary>
    public override Transform layer
    {
        get
        {
            return ViewManager.DefaultLayer;
        }
    }
    
    public override bool isFullUI
    {
        get
        {
            return true;
        }
    }

    public override bool isNeedShowBg
    {
        get
        {
            return true;
        }
    }

    protected override void Init()
    {
    }

    private void OnClickStart(GameObject go)
    {

    }

    #region 初始化监听

    private void AddSocketListener()
    {

    }

    private void AddEventListener() { 

    }

  
    #endregion

	protected override void HanderAfterOpenView()
	{

	}     
    

    protected override void HanderBeforeCloseView()
	{

    }
}
