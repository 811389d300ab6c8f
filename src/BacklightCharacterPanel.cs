/*
 * Pulses the alpha of charPanel while CharParameters_Kostil.inst.ExpirencePoints is positive, and
 * hides the panel when that value is zero or less. Update starts or stops the flashing coroutine
 * each frame. The level-up event also starts it and reports the current level to analytics.
 * CurrentCoroutine keeps a second coroutine from starting. OnDisable stops the coroutine but
 * leaves _costilFlashingRughtNow set, which lets OnEnable resume the flashing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BacklightCharacterPanel : MonoBehaviour
{


	public static BacklightCharacterPanel Instance;

	public Image charPanel;

	private float constDelta = 0.06f;
	private float delta = 0.06f;

	private float maxAlpha = 1f;
	private float minAlpha = 0.1f;

	void OnEnable()
	{
		AchievementsManager.OnLevelUp += ChangeLevelUp;

	    if (_costilFlashingRughtNow && CurrentCoroutine == null)
	    {
	        CurrentCoroutine = StartCoroutine(ChangeAlfa());
	    }
	}

	void OnDisable()
	{
        AchievementsManager.OnLevelUp -= ChangeLevelUp;
	    if (CurrentCoroutine != null)
	    {
	        StopCoroutine(CurrentCoroutine);
	        CurrentCoroutine = null;
	    }
	}

	// Use this for initialization
	void Start()
	{
		Instance = this;

	}

	private bool _costilFlashingRughtNow = false;

	private Coroutine CurrentCoroutine = null;

	public void ChangeLevelUp(int level)
	{
        MediatorUnityAnalytics.LevelUp(AchievementsManager.CurrentLvl);
		if (CurrentCoroutine == null)
			CurrentCoroutine = StartCoroutine(ChangeAlfa());
	}

	/// <summary>
	/// With no coroutine running this does nothing. Update relies on that when it calls it every
	/// frame at zero points.
	/// </summary>
	public void StopLevelUp()
	{
		if (CurrentCoroutine != null)
		{
			StopCoroutine(CurrentCoroutine);
			CurrentCoroutine = null;
			charPanel.color = new Color(charPanel.color.r, charPanel.color.g,
					charPanel.color.b, 0);
		    _costilFlashingRughtNow = false;
		}
	}

	#region Alfa


	private IEnumerator ChangeAlfa()
	{
	    _costilFlashingRughtNow = true;
	    while (true)
		{
			// Each fixed step adds delta to alpha and clamps it to 0..1. At or below 0.1, delta
			// turns positive; at or above 1, it turns negative. From 0, alpha goes 0.06, 0.12 and
			// so on, reaching 1 on the 17th step and then falling.
			charPanel.color = new Color(charPanel.color.r, charPanel.color.g,
					charPanel.color.b, Mathf.Clamp(charPanel.color.a + delta, 0, 1));

			if (charPanel.color.a <= minAlpha)
			{
				delta = constDelta;
			}

			if (charPanel.color.a >= maxAlpha)
			{
				delta = -1 * constDelta;
			}

			yield return new WaitForFixedUpdate();
		}
	}

	#endregion

	// Update is called once per frame
	void Update()
	{

		if (CharParameters_Kostil.inst.ExpirencePoints > 0)
		{
			if (CurrentCoroutine == null)
				CurrentCoroutine = StartCoroutine(ChangeAlfa());
		}
		else
		{
			StopLevelUp();
		}
	}
}
