/*
 * While this Image's fill amount is at or below 0.3, its alpha pulses between about 0.4 and 1;
 * above that, it is set back to full opacity. Each alpha change is raised through OnChangeColor so
 * other graphics can copy the pulse.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Image))]
public class BarBlinking : MonoBehaviour {

    [System.Serializable]
    public class EventChangeColor : UnityEvent<Color>{}

    public EventChangeColor OnChangeColor = new EventChangeColor();

    private bool directionAlphaLerping;
    private Image m_image;
    private float speedBlinking = 10f ;
    Color changeColor;

	void Awake () {
        m_image = GetComponent<Image>();
	}
	
    void Start()
    {
        // Read in Start, after Awake has cached the Image. From then on only the alpha channel
        // changes.
        changeColor = m_image.color;
    }

	// Update is called once per frame
	void Update () {
        if (m_image.fillAmount <= 0.3f)
        {
            if (directionAlphaLerping) 
            {
                // Each frame, Lerp closes a Time.deltaTime * 10 share of the remaining gap, so
                // alpha only nears 1. The 0.95 threshold is what flips the direction.
                changeColor.a = Mathf.Lerp(changeColor.a, 1f, Time.deltaTime * speedBlinking);
                m_image.color = changeColor; 
                OnChangeColor.Invoke(changeColor);

                if (changeColor.a >= 0.95f)
                {
                    directionAlphaLerping = false;
                }
            }
            else
            {
                changeColor.a = Mathf.Lerp(changeColor.a, 0.4f, Time.deltaTime * speedBlinking);
                m_image.color = changeColor;
                if (changeColor.a <= 0.45f)
                {
                    directionAlphaLerping = true;
                }
                OnChangeColor.Invoke(changeColor);
            }
        }
        else
        {
            // Runs only while alpha is not already 1, so the event fires once on leaving the low
            // range rather than every frame.
            if(changeColor.a != 1f)
            {
                directionAlphaLerping = true;
                changeColor.a = 1f;
                m_image.color = changeColor;
                OnChangeColor.Invoke(changeColor);
            }
        }
	}
}
