/*
 * Centres a background MSprite on the world view area and gives it a uniform scale. Normally the
 * larger ratio is used, so the sprite covers the area. With flagPodlojka the smaller ratio, with
 * half a unit added to the height, is used so it fits inside. It then applies alpha and multiplies
 * each listed object's scale by this transform's x scale.
 */
using UnityEngine;

public class BackScript : MonoBehaviour
{
    private bool flag = false;
    MSprite b;
    public GameObject[] scaleObjects;
    public bool flagPodlojka;
    public float alpha = 1;
    // Use this for initialization

    void Start()
    {
        b = GetComponent(typeof(MSprite)) as MSprite;
        b.scaleY = b.scaleX = 1;
        if (!flagPodlojka)
        {

            // For example, a 20×10 view and a 10×10 sprite give max(2, 1) = 2, so the sprite
            // becomes 20×20 and overflows vertically.
            b.scaleY = b.scaleX = Mathf.Max(MApplication.instance.worldViewArea.width / b.width, MApplication.instance.worldViewArea.height / b.height);
        }
        else
        {
            // With the same sizes this gives min(2, 10 / 10.5), about 0.95, so the whole sprite
            // fits.
            b.scaleY = b.scaleX = Mathf.Min(MApplication.instance.worldViewArea.width / b.width, MApplication.instance.worldViewArea.height / (b.height + 0.5f));
        }
        b.x = MApplication.instance.worldViewArea.x + MApplication.instance.worldViewArea.width * 0.5f;
        b.y = MApplication.instance.worldViewArea.y + MApplication.instance.worldViewArea.height * 0.5f;
        GetComponent<MSprite>().alpha = alpha;
        if (scaleObjects != null && scaleObjects.Length > 0)
        {
            foreach (GameObject item in scaleObjects)
            {
                item.transform.localScale *= transform.localScale.x;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
