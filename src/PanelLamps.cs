/*
 * Shows a progress value as a row of lamp children, each driven by a SelectImage.
 */
using UnityEngine;

public class PanelLamps : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private int _progress;
    #endregion Fields

    #region Properties

    public int Progress
    {
        get
        {
            return _progress;
        }

        // Children below the progress index are enabled and held lit; the rest may fade after
        // their hold time. With progress 2 and four children, 0 and 1 stay on. Every child needs a
        // SelectImage.
        set
        {
            _progress = value;

            var count = transform.childCount;

            for (int i = 0; i < count; i++)
            {
                var selectImage = transform.GetChild(i).GetComponent<SelectImage>();

                if (i < _progress)
                {
                    selectImage.enabled = true;
                    selectImage.AccessTimeHide = true;
                }
                else
                {
                    selectImage.AccessTimeHide = false;
                }
            }
        }
    }
    #endregion Properties
}
