/*
 * A singleton scheduler that runs Work every half second to offer the next main quest, a random
 * quest once the main list is used up, or a random sub-quest from a QuestList. The offered quest's
 * texts, time, icon and rewards are copied into static fields and announced through events for the
 * UI. AcceptQuest instantiates the offered prefab and subscribes to its end event.
 * QuestCompletedInter gathers gold and XP over a chain of autostarting quests, then saves
 * "CurQuest" and pays out once the next quest does not autostart. questTimeStamp and
 * _questInterval form a waiting window: sub-quests are offered early in it, and the main quest
 * after it expires.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class GTAQuestSystem : MonoBehaviour
{
    public static float curQuestTime;
    public static string curQuestName = string.Empty;
    public static string curQuestDescr = string.Empty;

    public static int curGoldAd;
    public static int curXPAd;
    public static string curQuestEndingText = string.Empty;
    public static string curQuestBeginText = string.Empty;

    public static Sprite curQuestIcon;
    public static event Action OnQuestAvaibaile, OnSubQuestAvaibaile, OnSubQuestHide, OnQuestStarted;
    public static event Action<bool> OnQuestCompleted;
    public static event Action<int, int> OnChainCompleted;

    private bool _curQuestAutostart;
    /// <summary>
    /// Quests finished in the current autostart chain and not yet saved to CurQuest; it is added to
    /// CurrentQuestID to find the next quest.
    /// </summary>
    private int _indexComplitedQuest;
    /// <summary>
    /// XP and gold earned in the current chain and held back until payout.
    /// </summary>
    private int _indexEscalateXP;
    private int _indexEscalateGold;
    private bool _curQuestInGame;
    public bool CurQuestInGame { get { return _curQuestInGame; } }
    private bool _doubleBonus;

    public bool DoubleBonus
    {
        get { return _doubleBonus; }
        set { _doubleBonus = value; }
    }

    public bool CurQuestAutostart { get { return _curQuestAutostart; } }

    public BaseQuest[] quests;
    public BaseQuest[] randomQuests;

    public int CurrentQuestID
    {
        get
        {
            // Saved index of the next main quest, 0 when nothing is stored.
            return PlayerPrefs.GetInt("CurQuest", 0);
        }
    }

    public static void AcceptQuest()
    {
        // The log entries use the static texts captured when the quest was offered.
        inst.AcceptIter();
        QuestLogSystem.Instance.AddEntry(string.Format("{0}: {1}", XLocalization.Get("Quest started"), XLocalization.Get(curQuestName)));
        QuestLogSystem.Instance.AddEntry(XLocalization.Get(curQuestBeginText));
    }

    public static void DeclineQuest()
    {
    }

    public BaseQuest CurrentQuest { get { return curQuest; } }

    private BaseQuest curQuest;

    public static GTAQuestSystem inst;

    /// <summary>
    /// The last 20 seconds of each waiting window: sub-quests are offered only before them, and an
    /// offered sub-quest that was not accepted is withdrawn within them.
    /// </summary>
    private const float _subQuestTimeHide = 20f;
    private float _questInterval = 12f;
    private static float questTimeStamp;
    /// <summary>
    /// True while a main or random quest offer is pending, false for a sub-quest offer or no offer.
    /// </summary>
    private static bool questIsReady;

    private void Awake()
    {
        inst = this;
        questTimeStamp = Time.time;
        questIsReady = false;
        _questInterval = GetQuestDeleyTime(CurrentQuestID);
        // Work first runs 1 second after Awake and then every 0.5 seconds.
        InvokeRepeating("Work", 1f, 0.5f);
    }

    [ContextMenu("Automatic Cofigurating Main Questes")]
    private void AutoConfigurateQuestsPrefubs()
    {
        // Random quests continue the numbering where the main quests end. With 10 non-tutorial
        // main quests they start at index 11 and get the higher rewards.
        int lastIndexConfigMainQuest = ConfiguaratorBaseQuest.AutoConfigMainQuestePrefubs(this.quests, 1);
        ConfiguaratorBaseQuest.AutoConfigMainQuestePrefubs(this.randomQuests, lastIndexConfigMainQuest);
    }

    private float GetQuestDeleyTime(int index)
    {
        // An index outside the list takes the delay of a random quest, which may not be the random
        // quest PreperQuest later picks.
        if (index > quests.Length - 1 || index < 0)
        {
            if (randomQuests != null)
            {
                BaseQuest rq = randomQuests[Random.Range(0, randomQuests.Length)];
                if (rq)
                    return rq.StartDelayTime;
                else
                    return 0;
            }
            else
                return 0f;
        }

        BaseQuest q = quests[index];

        if (q)
            return q.StartDelayTime;

        return 0;
    }

    public int GetProgress()
    {
        // Counts chain quests that are completed but not yet saved.
        return CurrentQuestID + _indexComplitedQuest;
    }

    public static int GetCountEnemies()
    {
        // The true argument also searches inactive children, so a kill job that is not active yet
        // still reports its count.
        KillEnemiesJob killJob = inst.CurrentQuest.GetComponentInChildren<KillEnemiesJob>(true);

        if (killJob)
            return killJob.CountEnemes;
        else
            return 0;
    }

    private void Work()
    {
        if (curQuest)
        {
            curQuestTime = curQuest.time; // Обновить время
            curQuestBeginText = curQuest.begin_text;

            // When a sub-quest offer is pending, the window has entered its final 20 seconds and
            // no BaseQuest instance exists in the scene (it was not accepted), the offer is
            // cleared.
            if (questIsReady == false && Time.time > questTimeStamp + _questInterval - _subQuestTimeHide && FindObjectOfType<BaseQuest>() == null)
            {
                curQuest = null;

                if (OnSubQuestHide != null)
                    OnSubQuestHide();
            }
        }
        else //curQuest is NULL!
        {
            // Example with an interval of 60 seconds: sub-quests can be offered up to 40 seconds
            // after the stamp, and the main quest from 60 seconds on. If GetRandomQuest yields
            // nothing, the offer is simply retried on the next tick.
            if (questIsReady == false && Time.time > questTimeStamp + _questInterval && FindObjectOfType<BaseQuest>() == null)
            {
                PreperQuest();
                return;
            }
            else if (Time.time < questTimeStamp + (_questInterval - _subQuestTimeHide))
            {
                PreperSubQuest();
                return;
            }
        }
    }

    public double GetTimeOut()
    {
        // Seconds left until the main quest is offered, negative once it is overdue.
        return questTimeStamp + _questInterval - Time.time;
    }

    private void AcceptIter()
    {
        // Replaces the prefab reference with an instance spawned at the origin, so the completion
        // code reads this instance.
        curQuest = Instantiate<Transform>(curQuest.transform, Vector3.zero, default(Quaternion)).GetComponent<BaseQuest>();
        // For sub-quests the parent list set below takes precedence in BaseQuest.Completed, so
        // this handler does not fire for them.
        curQuest.OnEndBaseQuest += OnQuestCompletedInter;
        // The analytics name uses a one-based number: CurrentQuestID 4 with kill_man gives
        // "quest_5_kill_man".
        string q_name = string.Format("quest_{0}_{1}", CurrentQuestID + 1, curQuest.questType.ToString());

        // Sub-quest offers leave questIsReady false, which is how an accepted sub-quest is
        // recognised here.
        if (questIsReady == false)
        {
            curQuest.SetParentQuestList(QuestList.GetQuestList("subQuestesGroup1_"));
        }

        if (OnQuestStarted != null)
            OnQuestStarted();

        _curQuestInGame = true;

        MediatorUnityAnalytics.QuestAccept(
           q_name
            );

    }

    public void OnQuestCompletedInter(bool result)
    {
        QuestCompletedInter(result, true);
    }

    public void QuestCompletedInter(bool result, bool growProgress = true)
    {
        // curQuest must still be set when this runs, because the name reads its questType.
        string q_name = string.Format("quest_{0}_{1}", CurrentQuestID + 1, curQuest.questType.ToString());

        if (result)
        {
            if (growProgress)
            {
                // One doubled quest in a chain doubles the whole chain's gold at payout.
                if (curQuest.DoubleBonus)
                    DoubleBonus = true;
                _indexComplitedQuest += 1;
                _indexEscalateXP += curXPAd;
                _indexEscalateGold += curGoldAd;

                int questIndex = this.CurrentQuestID + this._indexComplitedQuest;
                // Example: CurQuest 2 and a chain count of 1 give the next index 3. If quests[3]
                // autostarts, the rewards stay pending and PreperQuest offers index 3 next.
                if (questIndex < this.quests.Length)
                {
                    bool autostartNextQuest = this.quests[questIndex].AutostartQuest;
                    if(autostartNextQuest == false)
                    {
                        // Saves CurQuest ahead by the whole chain and resets the counter, so
                        // CurrentQuestID alone points at the next quest.
                        PlayerPrefs.SetInt("CurQuest", this.CurrentQuestID + this._indexComplitedQuest);
                        RecalcQuestsAchivProgress();
                        this._indexComplitedQuest = 0;

                        AchievementsManager.AddXP(_indexEscalateXP);
                        if (DoubleBonus)
                            _indexEscalateGold *= 2;
                        AchievementsManager.AddGold(_indexEscalateGold);

                        if (OnChainCompleted != null)
                            OnChainCompleted(_indexEscalateGold, _indexEscalateXP);

                        _indexEscalateXP = 0;
                        _indexEscalateGold = 0;
                        DoubleBonus = false;
                    }
                }
                else
                {
                    // After the last main quest CurQuest is moved past quests.Length, so later
                    // offers come from randomQuests.
                    PlayerPrefs.SetInt("CurQuest", CurrentQuestID + _indexComplitedQuest);
                    RecalcQuestsAchivProgress();
                    _indexComplitedQuest = 0;

                    AchievementsManager.AddXP(_indexEscalateXP);
                    if (DoubleBonus)
                        _indexEscalateGold *= 2;
                    AchievementsManager.AddGold(_indexEscalateGold);

                    if (OnChainCompleted != null)
                        OnChainCompleted(_indexEscalateGold, _indexEscalateXP);

                    _indexEscalateXP = 0;
                    _indexEscalateGold = 0;
                    DoubleBonus = false;
                }
            }

            MediatorUnityAnalytics.QuestComplete(q_name);
            QuestLogSystem.Instance.AddEntry(XLocalization.Get(curQuestEndingText));
            QuestLogSystem.Instance.AddEntry(string.Format("{0}: {1}", XLocalization.Get("Quest completed"), XLocalization.Get(curQuestName)));
        }
        else
        {
            MediatorUnityAnalytics.QuestFailed(q_name);
        }

        // Only quests that add progress restart the waiting window, using the delay of the next
        // quest.
        if (growProgress)
        {
            _questInterval = GetQuestDeleyTime(CurrentQuestID);
            questTimeStamp = Time.time;
        }

        _curQuestInGame = false;

        if (OnQuestCompleted != null)
            OnQuestCompleted(result);

        // Clearing curQuest and questIsReady lets Work make a new offer on its next tick.
        curQuest = null;
        questIsReady = false;
    }

    private void RecalcQuestsAchivProgress()
    {
        // The cast to float avoids integer division. Example: CurQuest 5 of 20 quests gives 0.25,
        // and with MaxProgress 40 that is 10. Adding the difference from CurrentProgress then sets
        // the achievement to 10.
        float currentProgress = (float)PlayerPrefs.GetInt("CurQuest") / quests.Length;
        int oldProgress = (int)(currentProgress * AchievementsManager.GetAchievementByID("quests").MaxProgress);

        AchievementsManager.AddProgress("quests", oldProgress - AchievementsManager.GetAchievementByID("quests").CurrentProgress);
    }

    private void PreperSubQuest()
    {
        InitPublicParamOfQuest(QuestList.GetRandomQuest("subQuestesGroup1_"), true);
    }

    private void PreperQuest()
    {
        // The stamp is reset so that GetTimeOut counts from this offer.
        questTimeStamp = Time.time;
        int index;

        // The index is CurrentQuestID plus the pending chain count.
        if (_indexComplitedQuest > 0)
        {
            index = _indexComplitedQuest + CurrentQuestID;
        }
        else
        {
            index = CurrentQuestID;
        }

        // Past the end of the main list a random quest is offered, and the autostart step below is
        // skipped.
        if (index > quests.Length - 1 && randomQuests != null)
        {
            InitPublicParamOfQuest(randomQuests[Random.Range(0, randomQuests.Length)]);
            return;
        }

        if (quests == null || index < 0 || index > quests.Length - 1 || quests[index] == null)
            return;

        InitPublicParamOfQuest(quests[index]);

        // questIsReady is true here after any non-null main offer, so autostarting quests start
        // through QuestUI without a player choice.
        if (_curQuestAutostart)
        {
            if (questIsReady)
            {
                QuestUI.Inst.AutoStartQuest();
            }
        }

    }

    private void InitPublicParamOfQuest(BaseQuest quest, bool isSubQuest = false)
    {
        if (quest == null)
            return;

        curQuest = quest;

        curQuestName = curQuest.name;
        curQuestDescr = curQuest.descr;
        curQuestEndingText = curQuest.ending_text;
        curQuestBeginText = curQuest.begin_text;

        curQuestTime = curQuest.time;
        curQuestIcon = curQuest.icon;
        curGoldAd = curQuest.gold;
        curXPAd = curQuest.xp;

        this._curQuestAutostart = curQuest.AutostartQuest;

        if (isSubQuest)
        {
            questIsReady = false;
            if (OnSubQuestAvaibaile != null)
                OnSubQuestAvaibaile();
        }
        else
        {
            questIsReady = true;
            if (OnQuestAvaibaile != null)
                OnQuestAvaibaile();
        }
    }

    public static int GetAchievGold()
    {
        // Chain gold that has been earned but not yet paid.
        return inst._indexEscalateGold;
    }

    public static int GetAchievXP()
    {
        return inst._indexEscalateXP;
    }
}
