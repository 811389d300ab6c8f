/*
 * Requests a minimap mark from MiniMapMarksController each time the component is enabled. Once the
 * mark arrives through the SetMark callback, it is pointed at externalTarget or this transform and
 * given the serialized color, scale, flashing, sprite and hide settings. Property setters pass
 * later changes on to the mark once one is held. On disable or destroy the mark's color goes back
 * to green and its target is cleared.
 */
using UnityEngine;

/// <summary>
/// Add object mark to this Gameobject
/// </summary>
public class IndicateObjOnMap : MonoBehaviour 
{
    public Color Color
    {
        get { return _color; }
        set { _color = value; if (mark) mark.SetColor(_color); }
    }

    public Vector3 Scale
    {
        get { return _scale; }
        set { _scale = value; if (mark) mark.SetScale(_scale); }
    }

    /// <summary>
    /// External target to mark
    /// </summary>
    public Transform externalTarget
    {
        get { return _externalTarget; }
        set 
        {
            _externalTarget = value;
            if (mark)
            {
                // Setting externalTarget to null makes the mark fall back to this transform.
                mark.Target = _externalTarget != null ? _externalTarget : this.transform;
            }
        }
    }

    private MiniMapMark mark;
    [SerializeField] private Sprite _replaceDefaultSprite;
    [SerializeField] private bool _rotateMarkByTarget = false;
    private Transform _externalTarget = null;
    [SerializeField] private bool _hideOnMiniMap;
    [SerializeField] private Color _color = Color.green;
    [SerializeField] private Vector3 _scale = Vector3.one;
    [SerializeField] private bool _flashing = true;

    private void OnEnable()
    {
        RequestMark();
    }

    private void OnDisable()
    {
        if (mark)
        { 
            // Green is the same as the default _color.
            mark.SetColor(Color.green);
        }

        if (mark && mark.Target)
        {
            mark.Target = null;
        }
    }

    private void OnDestroy()
    {
        if (mark)
        {
            mark.SetColor(Color.green);
        }

        if (mark && mark.Target)
        {
            mark.Target = null;
        }
    }

    private void RequestMark()
    {
        MiniMapMarksController.RequestMark(SetMark);
    }

    private void FixedUpdate()
    {
        if (this._rotateMarkByTarget)
        {
            if (mark != null)
            {
                if (Camera.main != null)
                {
                    // The mark's z rotation is the camera yaw minus the object yaw: an object at
                    // 90° seen by a camera at 30° gives -60°.
                    mark.GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, 0f, -this.transform.eulerAngles.y + Camera.main.transform.eulerAngles.y);
                }
            }
        }
    }

    private void SetMark(MiniMapMark m)
    {
        // Unity's overloaded == treats a destroyed component as null, so a mark delivered after
        // destruction is ignored.
        if (this == null)
            return;

        mark = m;

        if (this._externalTarget != null)
        {
            mark.Target = this._externalTarget;
        }
        else
        {
            mark.Target = this.transform;
        }

        // Applies settings that may have changed before the mark arrived.
        mark.SetColor(_color);
        mark.SetScale(_scale);
        mark.migaet = this._flashing;

        if (this._replaceDefaultSprite != null)
        {
            mark.transform.GetComponent<UnityEngine.UI.Image>().sprite = this._replaceDefaultSprite;
        }

        mark.HideOnMiniMap = this._hideOnMiniMap;
    }
}
