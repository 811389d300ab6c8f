/*
 * Defines a MonoBehaviour whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class render_map_to_texture : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
