// Stand-in for prime31's CharacterController2D (global namespace): receives the 2D trigger events
// that CC2DTriggerHelper forwards; the game moves no 2D character, so they are only logged.
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log("CharacterController2D trigger enter: " + col.name);
    }

    public void OnTriggerStay2D(Collider2D col)
    {
    }

    public void OnTriggerExit2D(Collider2D col)
    {
        Debug.Log("CharacterController2D trigger exit: " + col.name);
    }
}
