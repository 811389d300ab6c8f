using UnityEngine;

/// <summary>
/// Small formulas shared by the progression code.
/// </summary>
public static class MathUtils
{
    /// <summary>
    /// The level curve a·(x+z)^pow + b·x + c, truncated to int, as AchievementsManager computes
    /// player levels. Example: a=100, b=0, c=0, z=0, pow=2 gives 100, 400, 900 for x = 1, 2, 3.
    /// </summary>
    public static int QuadFunc(int a, int b, int c, int x, int z, int pow)
    {
        return (int)(a * Mathf.Pow(x + z, pow) + b * x + c);
    }
}
