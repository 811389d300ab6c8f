/*
 * Holds a static rewarded-video flag shared by all code; it resets each launch.
 */
using UnityEngine;

public class UserProfile : MonoBehaviour
{
    static bool rewardedVideoShowed = false;
    public static bool RewardedVideoShowed { get { return rewardedVideoShowed; } set { rewardedVideoShowed = value; } }
}
