/*
 * Extension methods for Unity Transform, Animation and ToggleGroup. The position setters rebuild
 * the whole world-space vector, because Vector3 is a struct and a component can't be assigned
 * through the property.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public static class Extensions
{
    //pos.x
    public static void SetPositionX(this Transform t, float newX)
    {
        t.position = new Vector3(newX, t.position.y, t.position.z);
    }
    public static void SetPositionY(this Transform t, float newY)
    {
        t.position = new Vector3(t.position.x, newY, t.position.z);
    }
    public static void SetPositionZ(this Transform t, float newZ)
    {
        t.position = new Vector3(t.position.x, t.position.y, newZ);
    }
    public static float GetPositionX(this Transform t)
    {
        return t.position.x;
    }
    public static float GetPositionY(this Transform t)
    {
        return t.position.y;
    }
    public static float GetPositionZ(this Transform t)
    {
        return t.position.z;
    }

    //anim action speed
    public static void SetSpeed(this Animation anim, float newSpeed)
    {
        // Changes only the default clip's state, and throws if the animation has no clip.
        anim[anim.clip.name].speed = newSpeed;
    }

    //toggle控件组扩展方法,获取当前被选中的toggle控件
    public static Toggle GetActiveToggle(this ToggleGroup tg)
    {
        IEnumerable<Toggle> toggle = tg.ActiveToggles();
        foreach (var tt in toggle)
        {
            // Returns the first active toggle the group yields, or null when none is on.
            return tt;
        }
        return null;
    }

    //toggle控件组扩展方法，根据指定位置的toggle打开指定页面
    public static void SetActiveToggle(this ToggleGroup tg, int index)
    {
        Toggle[] ts = tg.transform.GetComponentsInChildren<Toggle>();
        tg.SetAllTogglesOff();
        // index counts active child Toggles in hierarchy order; an out-of-range index throws after
        // the group's toggles are already switched off.
        ts[index].isOn = true;
    }
}
