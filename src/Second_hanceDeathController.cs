/*
 * Runs the offer shown after death. OpenWindow either opens a countdown window offering a rewarded
 * video or ends the run through GameMenu.OnEnd. While the window is open, Update counts down and
 * takes the same ending path on expiry. A finished video restores health and stamina, adds bonus
 * aid kits and energy drinks, and opens the success panel.
 */
using System;
using UnityEngine;

public class SecondСhanceDeathController : MonoBehaviour
{
    public bool enable; 

    public int countBonusAid;
    public int countBonusEnergy;
    public int maxTime = 5;
    
    TimeSpan currentTime;
    bool proccess;

    public static SecondСhanceDeathController Instance;

    public GameObject questing;
    public GameObject success;

    bool isClick;

    /// <summary>
    /// Without an Instance nothing happens. The offer needs enable set and a rewarded video ready;
    /// otherwise FailedTap ends the run and hooks restorePlayer to a later replay success.
    /// </summary>
    public static void OpenWindow()
    {
        if (Instance)
        {
            if (Instance.enable && AdsManager.IsReadyRewardedVideoStatic())
            {
                Instance.Show();
            }
            else
            {
                Instance.FailedTap();
            }
        }
    }

    void Show()
    {
        currentTime = new TimeSpan(0, 0, maxTime);
        proccess = true;

        isClick = false;

        // Instantiating the window runs its Awake, which sets SecondСhanceDeathWindow.Instance and
        // freezes time, so the text fields below can be filled right away.
        Instantiate(questing);

        SecondСhanceDeathWindow.Instance.countAid.text = countBonusAid.ToString();
        SecondСhanceDeathWindow.Instance.countEnergy.text = countBonusEnergy.ToString();

        SecondСhanceDeathWindow.Instance.SuccessClick += () =>
        {
            // Setting isClick stops Update's countdown, so the expiry path cannot also end the
            // run.
            isClick = true;

            restorePlayer();
            SecondСhanceDeathWindow.Instance.Close();

            var player = GameObject.FindGameObjectWithTag("Player");
            if (player!=null) {
            player.GetComponent<CharInventory>().AidKit+=countBonusAid;
            player.GetComponent<CharInventory>().EnergyDrink+=countBonusEnergy;
            }
            Instantiate(success);
            if (TapContinueWindow.Instance) {
                TapContinueWindow.Instance.countAid.text = countBonusAid.ToString();
                TapContinueWindow.Instance.countEnergy.text = countBonusEnergy.ToString();
            }
        };
    }

    void restorePlayer()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            player.GetComponent<CharLife>().RestoreHealth();
            player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().staminaParam =
                player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().staminaMaxParam;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (!Instance)
        {
            Instance = this;
        }
    }

    void FailedTap()
    {
        GameMenu.Instance.OnEnd(false, 0, 0, -1);
        GameMenu.Instance.OnReplaySuccess += restorePlayer;
    }

    // Update is called once per frame
    void Update()
    {
        if (proccess && !isClick)
        {
            // The clock drops a fixed 30 ms per frame rather than by real time, so it keeps
            // counting while timeScale is 0. With maxTime 5 it starts at 5000 ms and lasts about
            // 167 frames. The slider shows TotalSeconds/maxTime, for example 2.5/5 = 0.5.
            if (currentTime.TotalMilliseconds<30)
            { 
                proccess = false;
                currentTime = new TimeSpan(0,0,0);

                SecondСhanceDeathWindow.Instance.Close();
                FailedTap();
            }

            SecondСhanceDeathWindow.Instance.timeLost.text = currentTime.Seconds.ToString("00") + ":" + currentTime.Milliseconds.ToString("000");
            SecondСhanceDeathWindow.Instance.slider.value = (float)currentTime.TotalSeconds / maxTime;
            currentTime = currentTime - new TimeSpan(0, 0, 0, 0, 30);
        }
    }
}
