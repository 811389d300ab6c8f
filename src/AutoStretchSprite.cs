/*
 * Scales a sprite to cover the whole view of the main orthographic camera, at start and, if
 * ExecuteOnUpdate is set, on every physics step.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AutoStretchSprite : MonoBehaviour
{
    public bool KeepAspectRatio = true;
    public bool ExecuteOnUpdate = true;

    void Start()
    {
        Resize(KeepAspectRatio);
    }
    void FixedUpdate()
    {
        if (ExecuteOnUpdate)
        {
            Resize(KeepAspectRatio);
        }
    }
    void Resize(bool keepAspect = false)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();

        transform.localScale = new Vector3(1, 1, 1);

        float width = sr.sprite.bounds.size.x;
        float height = sr.sprite.bounds.size.y;

        float worldScreenHeight = Camera.main.orthographicSize * 2;
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        // Taking the larger ratio covers both axes and crops the other. For example, a view of
        // 17.8 by 10 and a sprite of 10 by 10 give k = 1.78.
        float k = Mathf.Max(worldScreenWidth / width, worldScreenHeight / height);

        transform.localScale = Vector3.one * k;
       
    }
}
