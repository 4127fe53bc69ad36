using System;
using UnityEngine;

public class ResManager {
    public static ResManager Instance = new ResManager ();
    /// <summary>
    /// Checks ResPool first and falls back to Resources.Load. The extension is cut at the last
    /// '.' after the last '/', so "ui.v2/icon.png" becomes "ui.v2/icon".
    /// </summary>
    public UnityEngine.Object Load(string url, Type type = null)
    {
        if (StringUtils.isEmpty(url)) return null;
        //去掉后缀，这是unity Resources官方强制要求的
        if (url.LastIndexOf(".") > url.LastIndexOf("/"))
        {
            url = url.Substring(0, url.LastIndexOf("."));
        }
        if( Com.Core.Loader.ResPool.instance.hasLoadedRes(url)){
            return Com.Core.Loader.ResPool.instance.getLoaedRes(url);
        }
        return (type != null) ? Resources.Load(url, type) : Resources.Load(url);
    }

    /// <summary>
    /// Outside the editor this always logs an error and returns null, so LoadEffect and LoadSound
    /// return null as well.
    /// </summary>
    public UnityEngine.Object LoadAssetAtPath(string path, Type type = null)
    {
        Debug.LogError("must use at unity editor");
        return null;
    }
    public void PreloadRes()
    {
    }

    //加载特效
    public UnityEngine.Object LoadEffect(string name) {
        string url = "Assets/AssetsLibrary/Effect/" + name;
        return LoadAssetAtPath(url);
    }

    //加载音效
    public UnityEngine.Object LoadSound(string name)
    {
        string url = "Assets/AssetsLibrary/Sounds/" + name+".ogg";
        Debug.Log("        url:" + url);
        return LoadAssetAtPath(url, typeof(AudioClip));
    }
}
