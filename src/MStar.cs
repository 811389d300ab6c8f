/*
 * Always shows the star's base sprite and, each frame, turns the fullstar overlay's renderer on or
 * off to match the enabled field.
 */
using UnityEngine;

public class MStar : MonoBehaviour
{
    public bool enabled = false;
    public GameObject fullstar;

    void Start()
    {
        GetComponent<SpriteRenderer>().enabled = true;
        fullstar.GetComponent<Renderer>().enabled = false;
    }

    void Update()
    {
        fullstar.GetComponent<SpriteRenderer>().enabled = enabled;
    }
}
