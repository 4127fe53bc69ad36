using UnityEngine;

public class Vector2Ext
{
    /// <summary>
    /// 向量夹角【-180，180】
    /// </summary>
    public static float Angle(Vector2 from, Vector2 to)
    {
        float angle = Vector2.Angle(from, to);
        // Negative when to turns clockwise from from (2D cross product below zero). When the two
        // are parallel the angle stays positive.
        if (from.x * to.y - from.y * to.x < 0)
			angle = -angle;
        
		return angle;
    }

	/// <summary>
    /// 向量夹角【-180，180】
    /// </summary>
    public static float Angle(Vector2 from, Vector3 to)
    {
        // The z component of to is ignored.
        float angle = Vector2.Angle(from, new Vector2(to.x, to.y));
        if (from.x * to.y - from.y * to.x < 0)
            angle = -angle;

        return angle;
    }
}
