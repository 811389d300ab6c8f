using CinemaDirector;
using UnityEngine;

/// <summary>
/// Scene singleton that plays a quest's ending cutscene. It plays a copy kept under itself, since
/// BaseQuest destroys its own object, with any cutscene it holds, right after the call.
/// </summary>
public class CutsceneController : MonoBehaviour
{
    public static CutsceneController Instance;

    void Awake()
    {
        Instance = this;
    }

    public void PlayCutscene(Cutscene cutscene)
    {
        Instantiate(cutscene, transform).Play();
    }
}
