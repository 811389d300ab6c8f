/*
 * Holds the player's upgradeable stats (speed, strength, stamina, health) and the unspent upgrade
 * points, exposes gold, XP and level from AchievementsManager, and persists its own values in
 * PlayerPrefs. Each stat setter pushes the new value into the movement component or CharLife,
 * raises its UnityEvent for the UI, and calls SaveParams. Awake registers the static instance,
 * loads saved values, applies them to the components and subscribes to level-ups. Other scripts
 * reach it through inst, so they depend on Awake having run first.
 */
using UnityEngine;

public class CharParameters_Kostil : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static CharParameters_Kostil inst;

    public UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter tpc;

    public CharLife clf;

    [System.Serializable]
    public class EventChangeIntValue : UnityEngine.Events.UnityEvent<int> { }

    [System.Serializable]
    public class EventChangeFloatValue : UnityEngine.Events.UnityEvent<float> { }

    public int Expirence
    {
        get { return AchievementsManager.CurrentXP; }        
    }

	/// <summary>
	/// Количество очков, выделяемых для повышения параметров
	/// </summary>
	public int ExpirencePoints
	{
		get { return this.upgradePoints; }
        // Every assignment fires onChangeExpirence with the new total and saves. This includes the
        // += and -= from the edit buttons.
        set
		{
			this.upgradePoints = value;
			this.onChangeExpirence.Invoke(value);
            SaveParams();
        }
	}

    public int Level
    {
        get { return AchievementsManager.CurrentLvl;        }
    }

    public int Money
    {
        get { return AchievementsManager.CurrentGold; }
        // Turns the target value into a difference for AddGold, so setting 500 while holding 1500
        // passes -1000. The event then reports the gold as AchievementsManager holds it
        // afterwards.
        set
        {
            AchievementsManager.AddGold(value - AchievementsManager.CurrentGold);
            this.onChangeMoney.Invoke(AchievementsManager.CurrentGold);
            SaveParams();
        }
    }

    public float Max_speed
    {
        get { return this.max_speed; }
        set
        {
            this.max_speed = value;
            // The multiplier is read after the field changes, so the component gets the curve
            // value for the new level.
            this.tpc.m_AnimSpeedMultiplier = AnimSpeedMultiplier;
            this.onChangeMax_speed.Invoke(this.max_speed);
            SaveParams();
        }
    }

    /// <summary>
    /// Maps the speed level to an animation multiplier with diminishing growth: 1 gives 1.0, 3
    /// gives 2.0, 5 gives about 2.41.
    /// </summary>
    float AnimSpeedMultiplier
    {
        get { return 1f + Mathf.Sqrt((this.max_speed - 1f) / 2f); }
    }

    public float Max_strangth
    {
        get { return this.max_strangth; }
        set
        {
            this.max_strangth = value;
            this.tpc.strangthParam = this.max_strangth;
            this.onChangeMax_strangth.Invoke(value);
            SaveParams();
        }
    }

    public float Max_stamina
    {
        get { return this.max_stamina; }
        set
        {
            this.max_stamina = value;
            // The same value goes to both staminaParam and staminaMaxParam.
            this.tpc.staminaParam = this.max_stamina;
            this.tpc.staminaMaxParam = this.max_stamina;
            this.onChangeMax_stamina.Invoke(value);
            SaveParams();
        }
    }

    public float Max_health
    {
        get { return this.max_health; }
        set
        {
            this.max_health = value;
            // CharLife gets a value a hundred times larger, so 1.3 gives a maximum of 130.
            // RestoreHealth is then called on every change, including a reset to 1.
            this.clf.MaxHealth = this.max_health * 100f;
            this.clf.RestoreHealth();
            this.onChangeMax_maxHealth.Invoke(value);
            SaveParams();
        }
    }

    /// <summary>
    /// These apply only until LoadParams runs in Awake. A missing key reads as 0 and is clamped up
    /// to 1, so a new save starts every stat at 1, not at these values.
    /// </summary>
    private float max_speed = 1f;
    private float max_strangth = 1f;
    private float max_stamina = 1f;
    private float max_health = 3f;

	private string charName = "WhiteMan";

    /// <summary>
    /// Last values written to PlayerPrefs. They start at 0, so the first SaveParams writes every
    /// value that is not 0.
    /// </summary>
    private int lastUpgragePoints;
    private float last_max_speed;
    private float last_max_strangth;
    private float last_max_stamina;
    private float last_max_health;
    private int upgradePoints;

    [HideInInspector]
	public EventChangeIntValue onChangeExpirence = new EventChangeIntValue();

    [HideInInspector]
    public EventChangeIntValue onChangeMoney = new EventChangeIntValue();

    [HideInInspector]
    public EventChangeFloatValue onChangeMax_speed = new EventChangeFloatValue();
    [HideInInspector]
    public EventChangeFloatValue onChangeMax_strangth = new EventChangeFloatValue();
    [HideInInspector]
    public EventChangeFloatValue onChangeMax_stamina = new EventChangeFloatValue();
    [HideInInspector]
    public EventChangeFloatValue onChangeMax_maxHealth = new EventChangeFloatValue();

    /// <summary>
    /// Components are checked before use here, but the property setters assume tpc and clf both
    /// exist.
    /// </summary>
    void Awake()
    {
        tpc = GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        clf = GetComponent<CharLife>();
        inst = this;
        LoadParams();
        if (tpc)
        {
            tpc.staminaParam = max_stamina;
            tpc.strangthParam = max_strangth;
            tpc.m_AnimSpeedMultiplier = AnimSpeedMultiplier;
        }
        if (clf)
        {
            clf.MaxHealth = max_health * 100f;
            clf.RestoreHealth();
        }
        AchievementsManager.OnLevelUp += this.AchievementsManager_OnLevelUp;
        // Saves every second after a 10-second delay; SaveParams skips the disk write when nothing
        // changed.
        InvokeRepeating("SaveParams", 10f, 1f);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O)) AddExp(500);
    }

    /// <summary>
    /// Unsubscribes from the static event so this destroyed instance is not called on later
    /// level-ups.
    /// </summary>
    void OnDestroy()
    {
        AchievementsManager.OnLevelUp -= this.AchievementsManager_OnLevelUp;
    }

    /// <summary>
    /// Увеличивает Expirence на count
    /// </summary>
    /// <param name="count">Количество добавляемого опыта</param>
    public void AddExp(int count)
    {
        AchievementsManager.AddXP(count);
    }

    /// <summary>
    /// Forces PlayerPrefs.Save even when SaveParams found nothing new to write.
    /// </summary>
    public void ForceToSave()
    {
        SaveParams();
        PlayerPrefs.Save();
    }

    #region Private

    /// <summary>
    /// Each level-up adds two upgrade points through the setter, which notifies listeners and
    /// saves.
    /// </summary>
    void AchievementsManager_OnLevelUp(int level)
    {
        AddExp(0);
        this.ExpirencePoints += 2;
        SaveParams();
    }

    /// <summary>
    /// Keys are a field name plus charName, so renaming either leaves the old saved data unread. On
    /// load, speed and stamina are clamped to 1..5, strength to 1..10 and health to 1..1000.
    /// </summary>
    void LoadParams()
    {
		this.upgradePoints = PlayerPrefs.GetInt("expirencePoints" + charName);
        this.max_speed = Mathf.Clamp(PlayerPrefs.GetFloat("max_speed" + charName), 1, 5);
        this.max_strangth = Mathf.Clamp(PlayerPrefs.GetFloat("max_strangth" + charName), 1, 10);
        this.max_stamina = Mathf.Clamp(PlayerPrefs.GetFloat("max_stamina" + charName), 1, 5);
        this.max_health = Mathf.Clamp(PlayerPrefs.GetFloat("max_health" + charName), 1, 1000);
    }

    /// <summary>
    /// Compares each value with its last written copy using exact float equality. Each changed
    /// value is written, and one PlayerPrefs.Save follows at the end.
    /// </summary>
    void SaveParams()
    {
        bool hasChanged = false;
        if (this.upgradePoints != this.lastUpgragePoints)
        {
            this.lastUpgragePoints = this.upgradePoints;
            PlayerPrefs.SetInt("expirencePoints" + charName, upgradePoints);
            hasChanged = true;
        }
        if (this.max_speed != this.last_max_speed)
        {
            this.last_max_speed = this.max_speed;
            PlayerPrefs.SetFloat("max_speed" + charName, max_speed);
            hasChanged = true;
        }
        if (this.max_strangth != this.last_max_strangth)
        {
            this.last_max_strangth = this.max_strangth;
            PlayerPrefs.SetFloat("max_strangth" + charName, max_strangth);
            hasChanged = true;
        }
        if (this.max_stamina != this.last_max_stamina)
        {
            this.last_max_stamina = this.max_stamina;
            PlayerPrefs.SetFloat("max_stamina" + charName, max_stamina);
            hasChanged = true;
        }
        if (this.max_health != this.last_max_health)
        {
            this.last_max_health = this.max_health;
            PlayerPrefs.SetFloat("max_health" + charName, max_health);
            hasChanged = true;
        }
        if (hasChanged)
        {
            PlayerPrefs.Save();
        }
    }

    #endregion
}
