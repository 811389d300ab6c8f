/*
 * Attaches an arrow to this character's hips on start, and destroys that arrow along with the
 * character.
 */
using UnityEngine;

public class TargetArrowNPC : MonoBehaviour
{
    public JoinArrow.ColorArrow type;

    private GameObject _arrow = null;

    void Start()
    {
        _arrow = JoinArrow.TargetArrowNPC(gameObject,type);
    }

    void OnDestroy()
    {
        Destroy(_arrow);
    }
}
