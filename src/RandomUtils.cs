using System;

/// <summary>
/// 随机数工具
/// </summary>
public static class RandomUtils
{
    private static Random globalRandomGenerator = CreateRandom();

    public static Random CreateRandom()
    {
        long seed = DateTime.Now.Ticks;
        // Folds the 64-bit tick count into 32 bits by XOR-ing the low and high halves.
        return new System.Random(((int)(seed & 0xffffffffL) ^ (int)(seed >> 32)));
    }

    /// <summary>
    /// 随机0至max ,包括0，但不包括max
    /// </summary>
    /// <param name="max">上限</param>
    /// <returns></returns>
    public static int GetRandomInt(int max)
    {
        if (max > 0)
        {
            // Next() is never negative, so the result is in [0, max).
            return globalRandomGenerator.Next() % max;
        }
        if (max < 0)
        {
            // Unary minus applies before %, giving a result in (max, 0]. Example: max -5 and Next
            // 7 gives -7 % -5 = -2.
            return -globalRandomGenerator.Next() % max;
        }
        return 0;
    }

    /// <summary>
    /// 随机 min ~ max
    /// </summary>
    /// <param name="min">下限</param>
    /// <param name="max">上限</param>
    /// <returns></returns>
    public static int GetRandomInt(int min, int max)
    {
        if (min < max)
        {
            // The upper bound is exclusive. When min is not below max, max itself is returned.
            return globalRandomGenerator.Next(min, max);
        }

        return max;
    }

    /// <summary>
    /// 随机 0 ~ max
    /// </summary>
    /// <param name="max"></param>
    /// <returns></returns>
    public static float GetRandomFloat(float max)
    {
        // NextDouble is in [0, 1), so the result is in [0, max).
        return ((float)globalRandomGenerator.NextDouble()) * max;
    }

    /// <summary>
    /// 随机 Min ~ max
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static float GetRandomFloat(float min, float max)
    {
        if (min < max)
        {
            return ((float)globalRandomGenerator.NextDouble()) * (max - min) + min;
        }

        return max;
    }

    /// <summary>
    /// 获取随机Bool,也可以看作 50%概率的Bool
    /// </summary>
    /// <returns></returns>
    public static bool GetRandomBool()
    {
        // True on 0, so each outcome has a one-in-two chance.
        if (GetRandomInt(2) == 0)
            return true;

        return false;
    }
}
