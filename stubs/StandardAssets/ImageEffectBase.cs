// Stand-in for Standard Assets' ImageEffectBase (global namespace): the material an image effect
// renders with, held as a value; rendering is not done here.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Material material;
}
