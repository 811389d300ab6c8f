/*
 * Defines a MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class FightingEffects : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
}
