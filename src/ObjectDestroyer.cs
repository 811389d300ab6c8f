/*
 * Destroys every GameObject in the serialized array at the moment this component is itself
 * destroyed.
 */
using UnityEngine;

/// <summary>
/// <para> Уничтожает объекты. </para>
/// </summary>
public class ObjectDestroyer : MonoBehaviour
{
    [SerializeField]
    GameObject[] _gameObjects = new GameObject[0];

    void OnDestroy()
    {
        for (int i = 0; i < _gameObjects.Length; i++)
        {
            Destroy(_gameObjects[i]);
        }
    }
}
