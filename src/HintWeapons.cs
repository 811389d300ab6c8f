using UnityEngine;
using UnityEngine.UI;

// Класс - подсказок для оружия, навешивается на то что хотим подсказывать и в него закидывается сообщения ID - захардкоданы, 
// Большинство сообщений из JSON в /Resources с ID, их надо будет добавлять самим, указанное место срабатывания может быть неверным, то есть важно место куда навешиваем этот класс.
// Показывается эта подсказка, если погиб NPC, атаковавший игрока.

public class HintWeapons : Hint
{
    /// <summary>
    /// Queued when an NPC whose attack target was the player dies.
    /// </summary>
    public float speedBlinking = 0f;
    private const string tagPlayer = "Player";

    private bool stateShowing;
    private GameObject goPlayer;
    private bool someQuestActive = false;

    void Awake()
    {
        base.Awake();
    }
    void Start()
    {
        OnShow.AddListener(OnHintStartShow);
        OnHide.AddListener(OnHintHide);
        // Adds a blinking effect to the stamina indicator; throws if none exists in the scene.
        FindObjectOfType<StaminaIndicator>().gameObject.AddComponent<BarBlinking>();
        // Requires NPCEventMaster.Instance to exist at Start.
        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
        GTAQuestSystem.OnQuestStarted += OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted += OnQuestCompleted;
        base.Start();
    }

    void OnQuestStarted()
    {
        someQuestActive = true;
    }
    void OnQuestCompleted(bool success)
    {
        someQuestActive = false;
    }

    /// <summary>
    /// goPlayer is only set in Update, so a death before the first Update is ignored.
    /// </summary>
    void OnNPCDied(CharLife charLife)
    {
        AICharacter ai = charLife.GetComponent<AICharacter>();
        if (ai && goPlayer != null && ai.AttackTarget == goPlayer.transform && stateShowing == false)
        {
            stateShowing = true;
            Show();
        }
    }

    void OnDestroy()
    {
        OnShow.RemoveListener(OnHintStartShow);
        OnHide.RemoveListener(OnHintHide);
        GTAQuestSystem.OnQuestStarted -= OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted -= OnQuestCompleted;
        if (NPCEventMaster.Instance != null)
            NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
        base.OnDestroy();
    }

    // Update is called once per frame
    void Update()
    {
        // During a quest the player lookup is skipped, but the base queue still runs.
        if (someQuestActive)
        {
            base.Update();
            return;
        }

        if (goPlayer == null)
        {
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
        }

        base.Update();
    }

    public void OnHintStartShow(Hint Hint)
    {
        
    }
    public void OnHintHide(Hint Hint)
    {
        // Removes this component after its first hide, so the hint can appear at most once per
        // scene.
        Destroy(this);
        stateShowing = false;
    }
}
