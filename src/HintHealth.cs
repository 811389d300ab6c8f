using UnityEngine;
using UnityEngine.UI;

// Класс - подсказок для здоровья, навешивается на то что хотим подсказывать и в него закидывается сообщения ID - захардкоданы, 
// Большинство сообщений из JSON в /Resources с ID, их надо будет добавлять самим, указанное место срабатывания может быть неверным, то есть важно место куда навешиваем этот класс.

public class HintHealth : Hint
{
    /// <summary>
    /// Shows the hint once when the player's health drops to 20% of MaxHealth or below.
    /// </summary>
    private const string tagPlayer = "Player";

    private GameObject goPlayer;                    // Представитель игрока во всей сцене, самый первый и единственный, кто котнролирует жизни игрока
    private CharLife mainPlayerCharLife;            // Сам компонент жизней, всегда на ГО игрока, если есть один активный
    private bool stateShowing;                      // Состояние, показывалась ли данная подсказка в игре, сбрасывается при спрятывании на кнопку 'СКРЫТЬ'
    private bool someQuestActive = false;

	// Use this for initialization
	void Awake ()
    {
        base.Awake();
	}
    void Start()
    {
        OnShow.AddListener(OnHintStartShow);
        OnHide.AddListener(OnHintHide);
        // Static events are subscribed here and unsubscribed in OnDestroy.
        GTAQuestSystem.OnQuestStarted += OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted += OnQuestCompleted;
        base.Start();
    }
    void OnDestroy()
    {
        OnShow.RemoveListener(OnHintStartShow);
        OnHide.RemoveListener(OnHintHide);
        GTAQuestSystem.OnQuestStarted -= OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted -= OnQuestCompleted;
        base.OnDestroy();
    }
    void OnQuestStarted()
    {
        someQuestActive = true;
    }
    void OnQuestCompleted(bool success)
    {
        someQuestActive = false;
    }
    // Update is called once per frame
    void Update ()
    {
        // While a quest runs, the health check is skipped but a queued or shown hint still
        // advances.
        if (someQuestActive && countShowing > 0)
        {
            base.Update();
            return;
        }
        // The player is looked up by tag until found; a null result leaves the check off for this
        // frame.
        if (goPlayer == null)
        {
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
            if (goPlayer)
            {
                mainPlayerCharLife = goPlayer.GetComponent<CharLife>();
            }
            else
            {
                mainPlayerCharLife = null;
            }
        }

        if (mainPlayerCharLife)
        {
            // One percent of MaxHealth; e.g. MaxHealth 250 gives 2.5, so the threshold is 50.
            float percentHP = mainPlayerCharLife.MaxHealth / 100f;
            // stateShowing keeps the hint from being queued again every frame while health stays
            // low.
            if (stateShowing == false && (mainPlayerCharLife.CurrentHealth <= percentHP * 20f))
            {
                stateShowing = true;
                Show();
            }
        }

        base.Update();
    }

    public void OnHintStartShow(Hint Hint)
    {
    }
    public void OnHintHide(Hint Hint)
    {
        // Lets the hint be requested again, though Show still does nothing once countShowing is 0.
        stateShowing = false;
        imagePanel.enabled = false;
    }
}
