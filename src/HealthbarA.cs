/*
 * Shows a character's health as a filled image whose child images jump to full opacity on each
 * health change and then fade out. Start and OnEnable subscribe UpdateHealthBar to dObj's
 * OnHealthChanged, and OnDisable unsubscribes it, so dObj has to be set before the bar is enabled
 * if it is to follow that character. Each change sets the fill and restarts the one stored fade
 * coroutine; SetActive and OnDisable cut the fade short and set alpha directly. When inWorld is
 * set, the bar turns toward the main camera every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthbarA : MonoBehaviour {
    public Image healthbar;
    public bool inWorld;
    public float showTime;
    public float disappearingTime;
    public CharLife dObj;
    IEnumerator coroutine;
    Image[] healthImages;
    Transform _mainCamera;

    private void Awake()
    {
        // Read once, and without inactive children, so images that are inactive or added later are
        // never faded.
        healthImages = GetComponentsInChildren<Image>();
    }

    void Start () {
        if (dObj != null)
        {
            dObj.OnHealthChanged -= UpdateHealthBar;
            dObj.OnHealthChanged += UpdateHealthBar;
        }
        foreach(var item in healthImages)
        {
            // The bar stays invisible until the first health change.
            item.color = new Color(item.color.r, item.color.g, item.color.b, 0);
        }
    }

    void Update()
    {
        if (_mainCamera == null)
        {
            // Cached on the first Update and reused after that.
            _mainCamera = Camera.main.transform;
        }
        if (inWorld)
            transform.LookAt(_mainCamera.position);
    }

    private void OnEnable()
    {
        // Subscribes here as well as in Start; Start removes the earlier one first, so a bar that is
        // enabled when the scene loads keeps a single subscription.
        if(dObj != null)
            dObj.OnHealthChanged += UpdateHealthBar;
        SetActive(false);
    }

    private void OnDisable()
    {
        if (dObj != null)
            dObj.OnHealthChanged -= UpdateHealthBar;
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }

        SetActive(false);
    }

    public void UpdateHealthBar(float currentHP, float maxHP)
    {
        // For example, 30 of 120 HP gives a fill of 0.25.
        float fill = currentHP / maxHP;
        healthbar.fillAmount = fill;

        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
        coroutine = HealthDisappearer();

        // StartCoroutine cannot run on an inactive object, so the object is activated first.
        // Activating it runs OnEnable, which sets alpha to 0 before the coroutine raises it back
        // to 1.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        StartCoroutine(coroutine);
    }

    void Check()
    {
        if (!gameObject.activeSelf)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }
    }

    /// <summary>
    /// Holds every image at alpha 1 for showTime seconds, then lowers alpha linearly over
    /// disappearingTime. With a disappearingTime of 0.5 s, alpha is 0.5 after 0.25 s. The last loop
    /// frame still has t below disappearingTime and so leaves alpha above 0, which is why alpha is
    /// set to exactly 0 at the end.
    /// </summary>
    public IEnumerator HealthDisappearer()
    {
        // Stops the stored coroutine whenever the bar's GameObject is inactive.
        Check();
        foreach (var item in healthImages)
        {
            item.color = new Color(item.color.r, item.color.g, item.color.b, 1f);
        }
        yield return new WaitForSeconds(showTime);

        Check();
        float t = 0;
        while(t < disappearingTime)
        {
            foreach (var item in healthImages)
            {
                item.color = new Color(item.color.r, item.color.g, item.color.b, Mathf.Lerp(1, 0, t / disappearingTime));
            }
            yield return null;
            Check();
            t += Time.deltaTime;
        }
        foreach (var item in healthImages)
        {
            item.color = new Color(item.color.r, item.color.g, item.color.b, 0f);
        }
    }

    /// <summary>
    /// Changes only image alpha, not the GameObject's active state. The running fade is stopped
    /// first so that it cannot overwrite the new value on a later frame.
    /// </summary>
    public void SetActive(bool value)
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
        foreach (var item in healthImages)
        {
            if (value == true)
            {
                item.color = new Color(item.color.r, item.color.g, item.color.b, 1f);
            }
            else
            {
                item.color = new Color(item.color.r, item.color.g, item.color.b, 0f);
            }
        }
    }
}
