/*
 * Holds formulas for experience levels and gold awards, set up by init from a play time, a step
 * time, a level count and award coefficients. M is the number of steps in the play time.
 * Experience per step grows linearly, and the total needed per level grows as a sum of squares.
 */
using UnityEngine;

public class GameManagmentHelper
{
    public int AwardType;
    public const int AWARD_LINEAR = 1;

    public const int AWARD_QUAD = 2;

    public float[] AwardCfs;

    private int M;

    private float EXP_B;

    private float EXP_A;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void init(float lifeTime, float gcTime, int lifeLevelUpCount, float firstExpAward, int awardType, float[] awardСfs)
    {
        AwardType = awardType;
        AwardCfs = awardСfs;

        // Example: lifeTime 100 and gcTime 10 give M = 10.
        M = Mathf.RoundToInt(lifeTime / gcTime);

        EXP_B = (float)(lifeLevelUpCount * lifeLevelUpCount) / (2 * M - 1);

        EXP_A = firstExpAward;
    }

    public int getMaxLevel()
    {
        int exp = 0;

        for (int j = 0; j < M; j++)
        {
            exp += getExpAward(j);
        }

        return getLevel(exp);
    }

    public int getLevel(int exp)
    {
        int i = 0;

        // Returns the smallest level whose total exceeds exp. With positive EXP_A and EXP_B, exp 0
        // gives 1, because getExp(0) is 0.
        while (true)
        {
            if (getExp(i) > exp)
                return i;

            i++;
        }
    }

    public int getExp(int level)//total
    {
        // Equals EXP_A * EXP_B * (1² + 2² + ... + level²), so level 0 gives 0.
        return Mathf.RoundToInt(EXP_A * EXP_B * (level) * (level + 1) * (2 * level + 1) / 6.0f);
    }

    public int getExpAward(int level)//for level
    {
        return Mathf.RoundToInt(EXP_A * level);
    }

    public float getAward(int gc)
    {
        switch (AwardType)
        {
            case AWARD_LINEAR:
                return AwardCfs[0] * gc;
                
            case AWARD_QUAD:
                return AwardCfs[0] + AwardCfs[1] * gc * gc;

            default:
                return 0;
        }
    }

    public float getItemCost(int index, int count)
    {
        // M / count is integer division before rounding. For example, M 10 and count 3 give s 3,
        // and index 2 sums the awards for steps 4, 5 and 6.
        int s = Mathf.RoundToInt(M / count);

        float cost = 0;

        for (int i = 0; i < s; i++)
        {
            cost += getAward(s * (index - 1) + i + 1);
        }

        return cost;
    }

    public float getItemCost(int index, int count, float rest, bool random = false)
    {
        int s = Mathf.RoundToInt(M / count);

        float cost = 0;

        for (int i = 0; i < s; i++)
        {
            cost += getAward(s * (index - 1) + i + 1);
        }

        float damp = Mathf.Max(0, Mathf.Min(1, rest));

        // With random, this subtracts a random whole number from 0 up to but not including
        // round(cost * damp); otherwise it subtracts damp itself.
        return cost - (random ? Random.Range(0, Mathf.RoundToInt(cost * damp)) : damp);
    }
}
