/*
 * Base for canvas windows that raise themselves above every other canvas when enabled or shown;
 * Close destroys the window's object.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class BaseWindow : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        SetToFront();
    }

    private void SetToFront()
    {
        transform.SetAsLastSibling();

        Canvas[] canvases = FindObjectsOfType<Canvas>();

        if (canvases.Length > 0)
        {
            System.Array.Sort(canvases, (Canvas x, Canvas y) =>
            {
                if (x.sortingOrder > y.sortingOrder)
                    return 1;
                if (x.sortingOrder < y.sortingOrder)
                    return -1;
                else
                    return 0;
            });

            // The list is sorted in ascending order, so its last entry has the highest order. This
            // canvas is itself in the list and ends up one above that value.
            GetComponent<Canvas>().sortingOrder = canvases[canvases.Length - 1].sortingOrder + 1;
        }
    }

    protected virtual void Show()
    {
        SetToFront();
    }

    protected virtual void Close()
    {
        Destroy(gameObject);
    }
}
