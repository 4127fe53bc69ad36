/*
 * Static math helpers: bit operations on 32-bit values, signed differences of unsigned values,
 * degree-based sine and cosine, and 2D hit tests that use only the x and y of Vector3 values. The
 * point-in-triangle test compares areas from the private triangleArea, and segment intersection
 * combines the direction cross product with on_segment for collinear cases.
 */
using UnityEngine;

/// <summary>
/// 数学功能
/// </summary>
public class MathUtils
{
    /// <summary>
    /// 将变量的第n位置为1
    /// </summary>
    /// <param name="data">原始值</param>
    /// <param name="nBit">指定的bit位</param>
    /// <returns>替换后的值</returns>
    public static ulong BitSet(uint data, int nBit)
    {
        // Bit positions outside 0 to 31 leave data unchanged. The uint result is widened to ulong,
        // so BitSet(0, 3) returns 8.
        if (nBit >= 0 && nBit < 32)
        {
            data |= 1u << nBit;
        }

        return data;
    }

    /// <summary>
    /// 将变量的第n位置为0
    /// </summary>
    /// <param name="data">原始值</param>
    /// <param name="nBit">指定的bit位</param>
    /// <returns>替换后的值</returns>
    public static ulong BitReset(uint data, int nBit)
    {
        if (nBit >= 0 && nBit < 32)
        {
            data &= ~(1u << nBit);
        }

        return data;
    }

    /// <summary>
    /// 获取变量第n位的值
    /// </summary>
    /// <param name="data">要获取的变量</param>
    /// <param name="nBit">变量的位数</param>
    /// <returns>0代表第n位为0,1代表第n位为1</returns>
    public static int BitTest(uint data, int nBit)
    {
        int resValue = 0;

        // Out-of-range bit positions report 0 instead of throwing.
        if (nBit >= 0 && nBit < 32)
        {
            data &= 1u << nBit;
            if (data != 0)
            {
                resValue = 1;
            }
        }

        return resValue;
    }

    /// <summary>
    /// Subtracts the smaller value from the larger, so the unsigned subtraction cannot wrap below
    /// zero, then applies the sign: Diff(5, 3) is 2, Diff(3, 5) is -2, and equal values give 0.
    /// </summary>
    public static int Diff(ulong v1, ulong v2)
    {
        if (v1 > v2)
            return (int)(v1 - v2);
        return -(int)(v2 - v1);
    }

    /// <summary>
    /// The ushort and uint overloads widen to ulong and reuse the same logic.
    /// </summary>
    public static int Diff(ushort v1, ushort v2)
    {
        return Diff((ulong)v1, (ulong)v2);
    }

    public static int Diff(uint v1, uint v2)
    {
        return Diff((ulong)v1, (ulong)v2);
    }

    /// <summary>
    /// Takes degrees and converts them to radians before calling Mathf.Sin, so Sin(90) is 1; Cos
    /// works the same way.
    /// </summary>
    public static float Sin(float angle)
    {
        return (Mathf.Sin(angle * Mathf.PI / 180));
    }

    public static float Cos(float angle)
    {
        return (Mathf.Cos(angle * Mathf.PI / 180));
    }

    /// <summary>
    /// 点是否在一个矩形内
    /// </summary>
    /// <param name="checkPos">检查位置</param>
    /// <param name="minX">矩形坐下角X轴坐标</param>
    /// <param name="minY">矩形坐下角Y轴坐标</param>
    /// <param name="maxX">矩形右上角X轴坐标</param>
    /// <param name="maxY">矩形右上角Y轴坐标</param>
    /// <returns></returns>
    public static bool CheckInRect(Vector3 checkPos, float minX, float minY, float maxX, float maxY)
    {
        // Bounds are inclusive, so a point on any edge counts as inside.
        return checkPos.x >= minX && checkPos.x <= maxX && checkPos.y >= minY && checkPos.y <= maxY;
    }

    /// <summary>
    /// 判断点是否在三角形（v0,v1,v2）内部
    /// </summary>
    /// <param name="point"></param>
    /// <param name="v0"></param>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static bool IsInTriangle(Vector3 point, Vector3 v0, Vector3 v1, Vector3 v2)
    {
        float px = point.x; float py = point.y;

        float v0x = v0.x; float v0y = v0.y;

        float v1x = v1.x; float v1y = v1.y;

        float v2x = v2.x; float v2y = v2.y;

        float triangle = triangleArea(v0x, v0y, v1x, v1y, v2x, v2y);

        float sum = triangleArea(v0x, v0y, v1x, v1y, px, py) + triangleArea(v0x, v0y, px, py, v2x, v2y) + triangleArea(px, py, v1x, v1y, v2x, v2y);
        // A point inside or on the triangle splits it into three parts whose areas add up to the
        // whole; outside, the sum is larger. For a triangle (0,0), (2,0), (0,2) with area 2, the
        // point (2,2) gives three areas of 2 each, a sum of 6, so the result is false. The 0.01
        // tolerance is absolute.
        if (Mathf.Abs(triangle - sum) <= 0.01f)
        {

            return true;

        }
        return false;
    }

    /// <summary>
    /// Same area test as the Vector3 overload, taking raw coordinates.
    /// </summary>
    public static bool IsInTriangle(float x, float y, float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
    {
        float triangle = triangleArea(v0x, v0y, v1x, v1y, v2x, v2y);

        float sum = triangleArea(v0x, v0y, v1x, v1y, x, y) + triangleArea(v0x, v0y, x, y, v2x, v2y) + triangleArea(x, y, v1x, v1y, v2x, v2y);
        if (Mathf.Abs(triangle - sum) <= 0.01f)
        {

            return true;

        }
        return false;

    }

    /// <summary>
    /// Returns half the absolute value of the 3x3 determinant shown (the shoelace formula); the Abs
    /// makes the result independent of vertex order.
    /// </summary>
    private static float triangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
    {
        /*
         * 矩阵代数
         v0x v0y 1
         v1x v1y 1
         v2x v2y 1
        */
        return Mathf.Abs((v0x * v1y + v1x * v2y + v2x * v0y - v1x * v0y - v2x * v1y - v0x * v2y) / 2);
    }

    // 判断两条线段是否相交
    public static bool IsIntersect(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
    {
        double d1 = direction(p1, p2, p3);
        double d2 = direction(p1, p2, p4);
        double d3 = direction(p3, p4, p1);
        double d4 = direction(p3, p4, p2);

        // Opposite signs mean p3 and p4 lie on different sides of line p1p2 and vice versa, which
        // is a proper crossing. For (0,0)-(2,2) and (0,2)-(2,0), d1 = -4, d2 = 4, d3 = 4 and d4 =
        // -4, so both products are negative and the result is true.
        if (d1 * d2 < 0 && d3 * d4 < 0)
        {
            return true;
        }

        // A zero direction means the point is collinear with the other segment. The bounding-box
        // check then decides whether it touches, which covers touching endpoints and overlapping
        // collinear segments.
        if (d1 == 0 && on_segment(p1, p2, p3))
            return true;
        if (d2 == 0 && on_segment(p1, p2, p4))
            return true;
        if (d3 == 0 && on_segment(p3, p4, p1))
            return true;
        if (d4 == 0 && on_segment(p3, p4, p2))
            return true;

        return false;
    }

    /// <summary>
    /// 2D cross product of p3-p1 and p2-p1. Its sign says which side of line p1p2 the point p3 lies
    /// on, and zero means collinear.
    /// </summary>
    public static float direction(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        return (p3.x - p1.x) * (p2.y - p1.y) - (p3.y - p1.y) * (p2.x - p1.x);
    }

    /// <summary>
    /// Checks only that p3 lies within the bounding box of p1p2, so it is a segment test only when
    /// p3 is already known to be collinear, as IsIntersect ensures.
    /// </summary>
    public static bool on_segment(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        //验证X和Y方向
        double minX = p1.x < p2.x ? p1.x : p2.x;
        double maxX = p1.x > p2.x ? p1.x : p2.x;
        double minY = p1.y < p2.y ? p1.y : p2.y;
        double maxY = p1.y > p2.y ? p1.y : p2.y;

        if (minX <= p3.x && p3.x <= maxX && minY <= p3.y && p3.y <= maxY)
            return true;
        return false;
    }
}
