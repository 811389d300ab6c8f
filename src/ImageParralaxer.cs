/*
 * Scrolls this UI element right at _speed units per second. Once it passes half the parent's
 * width, it jumps back by one full width, which gives an endless loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageParralaxer : MonoBehaviour
{

    [SerializeField]
    private float _speed;

    private RectTransform parentRect;

    // Use this for initialization
    void Start()
    {
        parentRect = transform.parent.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition += Vector3.right * _speed * Time.deltaTime;

        if (transform.localPosition.x > parentRect.rect.width / 2)
        {
            transform.localPosition += Vector3.left * parentRect.rect.width;
        }
    }
}
