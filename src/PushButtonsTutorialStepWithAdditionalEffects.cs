/*
 * Adds extra tutorial buttons, titles and animations through ShortTutorialUI after the base step's
 * Start has run. Each prefab or element array is read together with the settings array at the same
 * index, so every settings array needs at least as many entries as its partner.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class PushButtonsTutorialStepWithAdditionalEffects : PushButtonsTutorialStep
{
    [SerializeField] public Button[] buttonToAddPrefabs = new Button[0];
    [SerializeField] public ButtonSettings[] buttonSettings = new ButtonSettings[0];

    [SerializeField] public UIElement[] elementsToAddTitle = new UIElement[0];
    [SerializeField] public TitleSettings[] titleSettings = new TitleSettings[0];

    [SerializeField] public RectTransform[] animationToAddPrefabs = new RectTransform[0];
    [SerializeField] public PositionSettings[] animationSettings = new PositionSettings[0];

    [Serializable]
    public class ButtonSettings : PositionSettings
    {
        public bool endOnClick = true;
    }

    [Serializable]
    public class TitleSettings
    {
        public bool inside = false;
        public string titleText = string.Empty;
    }

    [Serializable]
    public class PositionSettings
    {
        /// <summary>
        /// A fraction of the screen size, multiplied by Screen.width or Screen.height in
        /// ShortTutorialUI: 0.5 on a screen 1920 pixels wide gives x = 960.
        /// </summary>
        public float xPresentOfScreen = 0f;
        public float yPresentOfScreen = 0f;
    }

    protected override void Start()
    {
        // The base Start runs first, so the message and highlights are in place before the extras
        // are added.
        base.Start();

        for (int i = 0; i < buttonToAddPrefabs.Length; i++)
        {
            Button addedButton = _tutorialUI.AddButton(buttonToAddPrefabs[i], buttonSettings[i].xPresentOfScreen, buttonSettings[i].yPresentOfScreen);
            if (buttonSettings[i].endOnClick)
            {
                // EndTutorialStep clears the tutorial UI, and that destroys this added button as
                // well.
                addedButton.onClick.AddListener(EndTutorialStep);
            }
        }

        for (int i = 0; i < elementsToAddTitle.Length; i++)
        {
            _tutorialUI.AddTitle(elementsToAddTitle[i], titleSettings[i].titleText, titleSettings[i].inside);
        }

        for (int i = 0; i < animationToAddPrefabs.Length; i++)
        {
            _tutorialUI.AddCustomAnimation(animationToAddPrefabs[i], animationSettings[i].xPresentOfScreen, animationSettings[i].yPresentOfScreen);
        }
    }
}
