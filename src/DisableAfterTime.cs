/*
 * Accumulates frame time and, after _timeDestroy seconds, disables itself and deactivates its game
 * object.
 */
using UnityEngine;

public class DisableAfterTime : MonoBehaviour
{
    private float _lastTime;

    [SerializeField]
    private float _timeDestroy = 5f;

    void Update()
    {
        _lastTime += Time.deltaTime;

        if (_lastTime > _timeDestroy)
        {
            enabled = false;
            gameObject.SetActive(false);
        }
    }
}
