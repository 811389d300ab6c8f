/*
 * Creates floating marker arrows for characters and cars. Each method loads the red or green arrow
 * prefab from Resources by name and instantiates it at the origin. It then hands the target and a
 * height to the arrow's ArrowAnimation, which moves the arrow onto the target every frame.
 */
using UnityEngine;


public static class JoinArrow
{
    public enum ColorArrow
    {
        RED,
        GREEN
    }

    private const string greenArrow = "Arrow_npc_green";
    private const string redArrow = "Arrow_npc_red";

    #region NPC

    /// <summary>
    /// The arrow follows the hips bone 1.8 units up; GetBoneTransform returns null when the
    /// Animator is not humanoid, and ArrowAnimation then destroys the arrow on its first Update.
    /// </summary>
    public static GameObject TargetArrowNPC(GameObject goNPC,ColorArrow colorArrow)
    {
        GameObject arrowObj = null;
        switch (colorArrow)
        {
            case ColorArrow.GREEN:
                arrowObj = Resources.Load<GameObject>(greenArrow);
                break;
            case ColorArrow.RED:
                arrowObj = Resources.Load<GameObject>(redArrow);
                break;
        }
        GameObject newArrow = MonoBehaviour.Instantiate(
            original: arrowObj,
            position: Vector3.zero,
            rotation: Quaternion.identity);

        Transform tranBone = goNPC.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips);

        ArrowAnimation anim = newArrow.GetComponent<ArrowAnimation>();
        anim.UpdateNewArrowPosition(tranBone,1.8f);

        return newArrow;
    }
    #endregion

    #region CAR

    /// <summary>
    /// The arrow follows the car's root transform, floating 3 units up for a big car and 2 for any
    /// other.
    /// </summary>
    public static GameObject TargetArrowCar(GameObject goCAR, ColorArrow colorArrow , bool bigCar)
    {
        GameObject arrowObj = null;
        switch (colorArrow)
        {
            case ColorArrow.GREEN:
                arrowObj = Resources.Load<GameObject>(greenArrow);
                break;
            case ColorArrow.RED:
                arrowObj = Resources.Load<GameObject>(redArrow);
                break;
        }
        GameObject newArrow = MonoBehaviour.Instantiate(
            original: arrowObj,
            position: Vector3.zero,
            rotation: Quaternion.identity);

        ArrowAnimation anim = newArrow.GetComponent<ArrowAnimation>();
        anim.UpdateNewArrowPosition(
            target: goCAR.transform,
            height: bigCar? 3f : 2f );

        return newArrow;
    }

    #endregion
}
