/*
 * Keeps a saved energy count that refills over real time. On Start it loads the count, and Check
 * turns the time since the last launch into restored points. Elapsed ticks build up in a saved
 * stock; whole restore periods become energy and only the remainder is kept.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Energy : MonoBehaviour
{
    public Text label;

    public int startEnergy
    {
        get
        {
            return PlayerPrefs.GetInt("energy", maxEnergy);
        }
    }
    int _count = 0;
    public int count
    {
        private set
        {
            // Every write is clamped to 0..maxEnergy and saved at once, so ChangeEnergy can pass
            // any amount.
            _count = Mathf.Clamp(value, 0, maxEnergy);
            PlayerPrefs.SetInt("energy", _count);
            PlayerPrefs.Save();
        }
       
        get
        {
            return _count;
        }
    }

    static long TimeStock
    {
        get
        {
            return long.Parse(PlayerPrefs.GetString("timeStock", "0"));
        }

        set
        {
            PlayerPrefs.SetString("timeStock", value.ToString());
        }
    }

    static long LastTimeLaunched
    {
        get
        {
            return  long.Parse(PlayerPrefs.GetString("lastTimeLaunch", "0"));
        }

        set
        {
            PlayerPrefs.SetString("lastTimeLaunch", value.ToString());
            PlayerPrefs.Save();
        }
    }

    static long NowTimeLaunched
    {
        get
        {
            return DateTime.Now.Ticks;
        }
    }

    public static Energy Instance;

    public int restoreInMinutes = 30;
    public int maxEnergy = 30;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this);
        }
    }

    void Start()
    {
        _count = startEnergy;
        Check();
    }

    void Check()
    {
        // On first launch the saved time is 0, so the gap counts from tick zero and the refill
        // fills energy to maxEnergy.
        long tempTime = NowTimeLaunched - LastTimeLaunched;
        TimeStock += tempTime;

        // This setter calls PlayerPrefs.Save, which also persists the TimeStock written just
        // above.
        LastTimeLaunched = DateTime.Now.Ticks;

        TimeSpan ts = new TimeSpan(TimeStock);

        if (restoreInMinutes > 0)
        {
            // Example with restoreInMinutes 30: a stock of 75 minutes gives 2 points, and the
            // modulo below keeps 15 minutes for next time.
            int restoredEnergy = (int)ts.TotalMinutes / restoreInMinutes;

            if (restoredEnergy > 0)
            {
                ChangeEnergy(restoredEnergy);

                // Splits the minutes into hours and minutes, so 90 becomes 1 h 30 min.
                TimeSpan restoreTimeSpan = new TimeSpan(restoreInMinutes / 60, restoreInMinutes % 60, 0);

                TimeStock %= restoreTimeSpan.Ticks;
                PlayerPrefs.Save();
            }
        }

        label.text = count.ToString() + " / " + maxEnergy.ToString();
    }

    void Update()
    {
        if (UnityEngine.Input.GetKey(KeyCode.W))
            ChangeEnergy(1);

        if (UnityEngine.Input.GetKey(KeyCode.S))
            ChangeEnergy(-1);
    }

    public void ChangeEnergy(int _count)
    {
        count += _count;
        label.text = count.ToString() + " / " + maxEnergy.ToString();
    }
}
