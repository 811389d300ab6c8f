/*
 * The bomb-defusal puzzle on the "CanvasSimonGame" window: a repeat-the-sequence game. Each round
 * adds a random button to the sequence and flashes the whole sequence in flashColor; the player
 * then presses the buttons in the same order. A wrong press starts over with a new sequence;
 * repeating a sequence of sequenceLength raises onGameComplete (the bomb is defused).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SimonGame : MonoBehaviour
{
    public Button[] buttons;
    public int sequenceLength = 5;
    public float flashTime = 0.4f;
    public Color flashColor = Color.white;
    public UnityEvent onGameComplete = new UnityEvent();

    List<int> _sequence = new List<int>();
    int _pressed;
    bool _locked;

    void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            int index = i;
            buttons[i].onClick.AddListener(() => OnButton(index));
        }
        NextRound();
    }

    void NextRound()
    {
        _sequence.Add(Random.Range(0, buttons.Length));
        _pressed = 0;
        StartCoroutine(ShowSequence());
    }

    IEnumerator ShowSequence()
    {
        _locked = true;
        yield return new WaitForSeconds(flashTime);
        foreach (int index in _sequence)
        {
            Image image = buttons[index].GetComponent<Image>();
            Color color = image.color;
            image.color = flashColor;
            yield return new WaitForSeconds(flashTime);
            image.color = color;
            yield return new WaitForSeconds(flashTime / 2f);
        }
        _locked = false;
    }

    /// <summary>
    /// Presses while the sequence is being shown, or once the game is complete, are ignored.
    /// </summary>
    void OnButton(int index)
    {
        if (_locked)
        {
            return;
        }
        if (index != _sequence[_pressed])
        {
            _sequence.Clear();
            NextRound();
            return;
        }
        _pressed++;
        if (_pressed < _sequence.Count)
        {
            return;
        }
        if (_sequence.Count >= sequenceLength)
        {
            _locked = true;
            onGameComplete.Invoke();
        }
        else
        {
            NextRound();
        }
    }
}
