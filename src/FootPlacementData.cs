using UnityEngine;

/// <summary>
/// Ground contact of one foot, read by DZCharController. Each physics step a ray from above the foot
/// measures its height over the ground: onGraund is 0 when the foot is higher than tolerance, 2 when
/// it has sunk deeper than tolerance, else 1.
/// </summary>
public class FootPlacementData : MonoBehaviour
{
    public int onGraund;
    public float tolerance = 0.05f;
    public float liftHeight = 0.3f;

    private float _height;

    void FixedUpdate()
    {
        RaycastHit hit;
        // The ray starts liftHeight above the foot and reaches as far below it.
        if (Physics.Raycast(transform.position + Vector3.up * liftHeight, Vector3.down, out hit, liftHeight * 2f, 1))
        {
            _height = transform.position.y - hit.point.y;
            onGraund = _height > tolerance ? 0 : _height < -tolerance ? 2 : 1;
        }
        else
        {
            _height = liftHeight;
            onGraund = 0;
        }
    }

    /// <summary>
    /// 1 with the foot on or in the ground, falling to 0 as it lifts to liftHeight.
    /// </summary>
    public float GetCurrentFootWeight()
    {
        return Mathf.Clamp01(1f - _height / liftHeight);
    }
}
