/*
 * Types each line of a TalkingWithNPC conversation into a text panel letter by letter and closes
 * when the talk ends. Show stores the conversation in a static field before instantiating the
 * panel from Resources, because Awake copies it and OnEnable subscribes to its events.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;

public class TalkingUI : MonoBehaviour
{
    [SerializeField]
    Text _talkingText;
    [SerializeField]
    float _talkingSpeed = 30;
    TalkingWithNPC _talkingWithNPC;

    static TalkingUI _instance;
    static TalkingWithNPC _showing;

    void Awake()
    {
        _talkingWithNPC = _showing;
    }

    void OnEnable()
    {
        _talkingWithNPC.OnStartTalking.AddListener(OnStartTalking);
        _talkingWithNPC.OnEndTalking.AddListener(OnEndTalking);
        _talkingWithNPC.OnNextStep.AddListener(OnNextStep);
       
    }



    void OnDisable()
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

    void OnNextStep(TalkingWithNPC.TalkingStep step)
    {
        // A line still being typed is cut off so the new one starts clean.
        StopAllCoroutines();
        StartCoroutine(PrintMessage(step.message));
    }

    public static void Show(TalkingWithNPC talkingWithNPC)
    {
        // Only one panel exists at a time; Close clears _instance to allow the next.
        if (_instance != null)
            return;
        _showing = talkingWithNPC;
        _instance = Instantiate(Resources.Load<TalkingUI>("TalkingUI"));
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
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < message.Length; i++)
        {
            stringBuilder.Append(message[i]);
            _talkingText.text = stringBuilder.ToString();
            // At the default 30 per second, each letter waits about 0.033 s, so 60 letters take
            // two seconds.
            yield return new WaitForSeconds(1.0f / _talkingSpeed);
        }
        yield return null;
    }

    public void Close()
    {
        _instance = null;
        UIManager.Remove(GetComponent<Canvas>());
        Destroy(gameObject);
    }
}
