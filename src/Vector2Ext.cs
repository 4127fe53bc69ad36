using UnityEngine;

public class Vector2Ext
{
    /// <summary>
    /// 向量夹角【-180，180】
    /// </summary>
    public static float Angle(Vector2 from, Vector2 to)
    {
        float angle = Vector2.Angle(from, to);
        // The sign comes from to.y alone, whatever from is. When to.y is 0 the angle stays
        // positive.
        if (to.y < 0)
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
        if (to.y < 0)
            angle = -angle;

        return angle;
    }
}
