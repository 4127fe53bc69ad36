/*
 * Static helpers for UI objects: Find returns a descendant by path or null, and AddChild
 * instantiates a prefab under a parent with a reset local transform and the parent's layer.
 */
using UnityEngine;


using UnityEngine.UI;

/// <summary>
/// UI相关工具类
/// </summary>
public class UIUtils
{
    public UIUtils()
    {
   
    }
    /// <summary>
	/// 查找物体
	/// </summary>
	/// <param name="gameObject">父对象</param>
	/// <param name="url">对象路径</param>
	/// <returns></returns>
	public static GameObject Find(GameObject gameObject, string url)
	{
		// Find takes a slash-separated path relative to this transform and returns null when
		// nothing matches.
		Transform ts = gameObject.transform.Find(url);
		if (null != ts)
            return ts.gameObject;
		
		return null;
	}

    /// <summary>
    /// 添加子对象
    /// </summary>
    /// <param name="parent">父对象</param>
    /// <param name="prefab">预设模型</param>
    /// <param name="layer">所在层</param>
    /// <returns></returns>
    public static GameObject AddChild(GameObject parent, GameObject prefab, float layer = 0.0f)
    {
        GameObject go = GameObject.Instantiate(prefab);
        // With a null parent, the copy is returned unparented, keeping the prefab's transform and
        // layer.
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            // Assigning parent keeps the world position, so the local values below must come after
            // it to place the copy at the parent's origin.
            t.parent = parent.transform;

            t.localPosition = new Vector3(0, 0, layer);
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            // Only the copy's root object takes the parent's layer; its children keep their own
            // layers.
            go.layer = parent.layer;
        }

        return go;
    }
}
