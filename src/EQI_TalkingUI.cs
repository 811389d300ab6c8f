/*
 * Shows one talking panel at a time, loaded from Resources and bound to the talk spot passed to
 * Show. Show stores the spot in a static field that Awake reads during Instantiate, and OnEnable
 * then subscribes to the spot's start, step and end events. Each step restarts a typewriter
 * coroutine that reveals the localized message one character at a time, the next-step button
 * advances the spot, and the end event closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EQI_TalkingUI : MonoBehaviour
{
    [SerializeField]
    private Text _talkingText;
    [SerializeField]
    private float _talkingSpeed = 30f;

    private EQI_TalkWithNPC _talkingWithNPC;
    private static EQI_TalkingUI _instance;
    private static EQI_TalkWithNPC _showing;
    // Use this for initialization
    void Awake()
    {
        // Binds to the talk spot that Show was called for.
        _talkingWithNPC = _showing;
    }

    private void OnEnable()
    {
        _talkingWithNPC.OnStartTalking.AddListener(OnStartTalking);
        _talkingWithNPC.OnEndTalking.AddListener(OnEndTalking);
        _talkingWithNPC.OnNextStep.AddListener(OnNextStep);
    }

    private void OnDisable()
    {
        _talkingWithNPC.OnStartTalking.RemoveListener(OnStartTalking);
        _talkingWithNPC.OnEndTalking.RemoveListener(OnEndTalking);
        _talkingWithNPC.OnNextStep.RemoveListener(OnNextStep);
    }

    void OnStartTalking()
    {

    }

    void OnEndTalking()
    {
        Close();
    }

    void OnNextStep(EQI_TalkWithNPC.TalkingStep step)
    {
        // A new step cancels any unfinished typing, so the old text is replaced at once.
        StopAllCoroutines();
        StartCoroutine(PrintMessage(step.message));
    }

    public static void Show(EQI_TalkWithNPC talkWithNPC)
    {
        // While a panel is open, further Show calls are ignored.
        if (_instance != null)
        {
            return;
        }
        _showing = talkWithNPC;

        _instance = Instantiate(Resources.Load<EQI_TalkingUI>("EQI_TalkingUI"));
        UIManager.SetToFront(_instance.GetComponent<Canvas>());
    }

    public void NextStepButton()
    {
        _talkingWithNPC.NextStep();
    }

    IEnumerator PrintMessage(string message)
    {
        _talkingText.text = string.Empty;
        message = XLocalization.Get(message);
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < message.Length; i++)
        {
            stringBuilder.Append(message[i]);
            _talkingText.text = stringBuilder.ToString();
            // At the default speed of 30 each character waits about 0.033 seconds, so a
            // 60-character line takes about 2 seconds.
            yield return new WaitForSeconds(1f / _talkingSpeed);
        }
        yield return null;
    }

    public void Close()
    {
        // Clearing the instance lets the next Show create a new panel.
        _instance = null;
        UIManager.Remove(GetComponent<Canvas>());
        Destroy(gameObject);
    }
}
