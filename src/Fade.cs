/*
 * Shows a child Image in startColor and waits initialDelay seconds. It then lowers the alpha until
 * it falls to 0.05 or below, and destroys the object.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{
    public float fadeDuration = 1f;
    public float initialDelay = 3f;
    private float timeLeft = 0.5f;
    private UnityEngine.UI.Image image;
    public Color startColor;
    private Color defaultColor;

    void Start()
    {
        image = GetComponentInChildren<UnityEngine.UI.Image>();
        timeLeft = fadeDuration;
        image.color = startColor;
        defaultColor = image.color;
    }

    void Update()
    {
        if (initialDelay > 0)
        {
            initialDelay -= Time.deltaTime;
        }
        else
        {
            if (defaultColor.a > 0.05f)
            {
                // fadeDuration works as an alpha rate per second, so with alpha 1 and rate 1 the
                // fade takes about 0.95 seconds.
                defaultColor.a = Mathf.MoveTowards(defaultColor.a, 0, Time.deltaTime * fadeDuration);
                image.color = defaultColor;
            }
            else
            {
                Destroy(gameObject);
            }

        }
    }
}
