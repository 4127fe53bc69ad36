/*
 * Holds the scene's UI cameras, canvases, event system and named layer Transforms in static fields
 * so views can parent themselves without searching. InitUI fills them by looking up scene objects
 * by name and must run before any view is loaded, since BaseView reads a layer such as PopLayer or
 * DefaultLayer when placing its instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class ViewManager  {

    //UICamera
    public static Camera UICamera;
    //UICanvasScaler
    public static CanvasScaler UICanvasScaler;
    //UICanvas
    public static Canvas UICanvas;
    //HUDCamera
    public static Camera HUDCamera;
    //HUDCanvas
    public static Canvas HUDCanvas;
    //EventSystem
    public static EventSystem UIEventSystem;
    //GraphicRaycaster
    public static GraphicRaycaster UIGraphicRaycaster;

    //PointerDown的数据..统一记录下
    public static PointerEventData currentPointerEventData;

    //----定义层级----

    //背景层
    public static Transform BgLayer;
    //默认层
    public static Transform DefaultLayer;
    //场景层
    public static Transform SceneLayer;
    //面板层
    public static Transform PanelLayer;
    //弹窗层
    public static Transform PopLayer;
    //确认层
    public static Transform ConfirmLayer;
    //警告层
    public static Transform WarnLayer;


    public static void InitUI(){
        // Canvas, UICamera and EventSystem are found by exact object name among active objects in
        // the scene.
        RectTransform tran = GameObject.Find("Canvas").transform as RectTransform;
        UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
        UIEventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        //主UI界面
        if(tran){
            UICanvas = tran.GetComponent<Canvas>();
            World.canvasTrans = tran;
            UIGraphicRaycaster = tran.GetComponent<GraphicRaycaster>();

            //获取层级
            BgLayer = tran.FindChild("BgLayer").transform;
            DefaultLayer = tran.FindChild("DefaultLayer").transform;
            SceneLayer = tran.FindChild("SceneLayer").transform;
            PanelLayer = tran.FindChild("PanelLayer").transform;
            PopLayer = tran.FindChild("PopLayer").transform;
            ConfirmLayer = tran.FindChild("ConfirmLayer").transform;
            WarnLayer = tran.FindChild("WarnLayer").transform;

            // The HUD canvas and camera are assigned only when the main Canvas is found.
            HUDCanvas = GameObject.Find("HUDCanvas").GetComponent<Canvas> ();
            HUDCamera = GameObject.Find ("HUDCamera").GetComponent<Camera> ();
        }
    }
}
