/*
 * MonoBehaviour carrying a public id and a gearType label that Start sets to "GearParent"; the
 * label is null before Start runs.
 */
using UnityEngine;

public class GearParent : MonoBehaviour
{
    /// <summary>
    /// 齿轮类型
    /// </summary>
    public string gearType
    {
        get;
        protected set;
    }

    void Start()
    {
        gearType = "GearParent";
    }

    public int id;
}
