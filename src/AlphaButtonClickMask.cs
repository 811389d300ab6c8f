/*
 * Lets UI raycasts hit the Image beside it only where the sprite pixel's alpha is above 0.1. Start
 * fetches the Image and probes the texture with GetPixels32, logging an error if the texture is
 * missing or reading it throws. IsRaycastLocationValid maps the screen point into the rect, then
 * into the sprite's area of its texture, normalizes that to texture coordinates and samples the
 * alpha bilinearly.
 */
using UnityEngine;
using UnityEngine.UI;

//! \brief An ICanvasRaycastFilter that allow to define mouse events only on not transparent pixel.
//!
//! if the button's sprite has transparent holes, this script will ignore mouse events on these holes.
//! This script can be added to any Image.
//!
//! The requierment are :
//!    - The button's image must use a sprite.
//!    - The sprite's texture must be readable (can be set in the sprite settings).
//!
//! If you want a non alpha dependent mask, look at the Image.alphaHitTestMinimumThreshold setting.
public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{
    protected Image _image;


    public void Start()
    {
        _image = GetComponent<Image>();
        Texture2D texture = _image.sprite.texture;
        bool isReadable = false;
        if (texture != null)
        {
            try {
                // The pixels are not kept; the call only checks whether reading throws.
                Color32[] pixels32 = texture.GetPixels32();
            }
            catch (UnityException e)
            {
				Debug.LogError(e.Message);
                isReadable = true;
            }
        }
        else
        {
            isReadable = true;
        }
        if (isReadable)
        {
            Debug.LogError("This script need an Image with a readbale Texture2D to work.");
        }
    }

    /// <summary>
    /// The UI raycaster calls this for each candidate hit, and returning false drops this Image
    /// from the hit.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        //1. First we need to know the actual local size of the button on screen 
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out localPoint);
        // This maps local coordinates from rect.x..rect.xMax onto 0..1; for example, x = -50 in a rect
        // 200 wide with rect.x = -100 gives 50 / 200 = 0.25.
        Vector2 spriteRelativeLocalPoint = new Vector2((localPoint.x - _image.rectTransform.rect.x) / _image.rectTransform.rect.width, (localPoint.y - _image.rectTransform.rect.y) / _image.rectTransform.rect.height);

        //2. To take in account the sprite may have changed position in the texture / atlas / resource, we move our coordinate system accordingly
        Vector2 localPointInTextureCoord = new Vector2(_image.sprite.rect.x + spriteRelativeLocalPoint.x * _image.sprite.rect.width, _image.sprite.rect.y + spriteRelativeLocalPoint.y * _image.sprite.rect.height);

        //3. Then we need to normalize that value relatively in texture coordinate
        localPointInTextureCoord.x /= _image.sprite.texture.width;
        // For example, a sprite rect with y = 256 and height 128 in a texture 1024 high, at
        // fraction 0.5, gives (256 + 64) / 1024 = 0.3125.
        localPointInTextureCoord.y /= _image.sprite.texture.height;
        
        //4. And finally read the pixel at the computed coordinate

        return _image.sprite.texture.GetPixelBilinear(localPointInTextureCoord.x, localPointInTextureCoord.y).a > 0.1f;
    }
}
