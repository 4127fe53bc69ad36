/*
 * Wraps a Transform for a reusable sub-widget: Init stores the root and indexes its descendants by
 * name, after which the Find helpers look up children and the Set helpers move or toggle the root.
 * Init must run first, since every other member reads transform or the name map.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemView 
{
    public Transform transform;
    //缓存游戏物体名字到Transform的映射
    protected Dictionary<string, Transform> m_name2transform = new Dictionary<string, Transform>();

    /// <summary>
    /// Depth-first with the root excluded; when names repeat, the first one found in traversal
    /// order is kept.
    /// </summary>
    protected void FillNameData(Transform rootTransform)
    {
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

        // Searches inactive objects too, and the named Transform itself.
        V[] list = trans.GetComponentsInChildren<V>(true);
        if (list.Length == 0)
        {
            return null;
        }

        return list[0];
    }

    public void SetLocalPos(float x, float y)
    {
        // Only x and y change; the current local z is kept.
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }

    public void SetPos(float x, float y)
    {
        transform.position = new Vector3(x, y, transform.position.z);
    }


    public void SetActive(bool active)
    {
        transform.gameObject.SetActive(active);
    }

    /// <summary>
    /// The name map is not cleared, so calling Init again with another root adds only names not
    /// already present.
    /// </summary>
    public virtual void Init(Transform rootTransform)
    {
        transform = rootTransform;

        //加载时或者实例化时初始化 子部件 
        FillNameData(rootTransform);
    }
}
