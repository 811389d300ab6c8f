using UnityEngine;
using UnityEngine.UI;

// Класс - подсказок для выносливости, навешивается на то что хотим подсказывать и в него закидывается сообщения ID - захардкоданы, 
// Большинство сообщений из JSON в /Resources с ID, их надо будет добавлять самим, указанное место срабатывания может быть неверным, то есть важно место куда навешиваем этот класс.

public class HintStamina : Hint
{
    public float speedBlinking = 0f;
    /// <summary>
    /// Shows the hint once when stamina drops to 20% of staminaMaxParam or below.
    /// </summary>
    private const string tagPlayer = "Player";

    private GameObject goPlayer;                    // Представитель игрока во всей сцене, самый первый и единственный, кто котнролирует жизни игрока
    private bool stateShowing;                      // Состояние, показывалась ли данная подсказка в игре, сбрасывается при спрятывании на кнопку 'СКРЫТЬ'
    private UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter thirdPersonCharacter;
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

    void OnDestroy()
    {
        OnShow.RemoveListener(OnHintStartShow);
        OnHide.RemoveListener(OnHintHide);
        GTAQuestSystem.OnQuestStarted -= OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted -= OnQuestCompleted;
        base.OnDestroy();
    }
	
	void Update ()
    {
        // During a quest, low stamina is not checked, but the base queue and timers still run.
        if (someQuestActive && countShowing > 0)
        {
            base.Update();
            return;
        }

        // The player is looked up by tag until found; the character component is taken from that
        // object.
        if (goPlayer == null)
        {
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
            if (goPlayer)
            {
                thirdPersonCharacter = goPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
            }
            else
            {
                thirdPersonCharacter = null;
            }
        }

        if (thirdPersonCharacter)
        {
            // One percent of staminaMaxParam; e.g. max 80 gives 0.8, so the threshold is 16.
            float percentStamina = thirdPersonCharacter.staminaMaxParam / 100f;
            // stateShowing prevents queuing on every frame while stamina stays low.
            if (stateShowing == false && (thirdPersonCharacter.staminaParam <= percentStamina * 20f))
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
        stateShowing = false;
        imagePanel.enabled = false;
    }
}
