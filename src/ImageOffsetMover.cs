/*
 * Scrolls the main texture offset of this mesh's material each fixed step, wrapping each enabled
 * axis into the range 0 to 1.
 */
using UnityEngine;

// ImageOffsetMover - анимирует материал (меняет положение текстуры)
public class ImageOffsetMover : MonoBehaviour
{
    [SerializeField]
    private bool _moveHorizontal;

    [SerializeField]
    private bool _moveVertical;

    [SerializeField]
    private float _horizontalMoveSpeed;

    [SerializeField]
    private float _verticalMoveSpeed;

    private Material _material;

    private void Awake()
    {
        // Reading .material gives this renderer its own material instance, which is why OnDestroy
        // destroys it.
        _material = GetComponent<MeshRenderer>().material;
    }

    private void FixedUpdate()
    {
        float x = 0;
        float y = 0;

        if (_moveHorizontal)
        {
            // Each step adds |sin(Time.time)| times the speed, so the scroll speeds up and eases
            // to a halt periodically. An axis that is switched off is set back to 0 every step.
            x = Mathf.Repeat(_material.mainTextureOffset.x + Mathf.Abs(Mathf.Sin(Time.time)) * _horizontalMoveSpeed, 1);
        }

        if (_moveVertical)
        {
            y = Mathf.Repeat(_material.mainTextureOffset.y + Mathf.Abs(Mathf.Cos(Time.time)) * _verticalMoveSpeed, 1);
        }

        _material.mainTextureOffset = new Vector2(x, y);
    }

    private void OnDestroy()
    {
        _material.mainTextureOffset = Vector2.zero;
        Destroy(_material);
    }
}
