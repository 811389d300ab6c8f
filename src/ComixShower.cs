/*
 * Publishes the latest awakened instance in a static field and activates the assigned comic object
 * when it starts.
 */
using UnityEngine;

public class ComixShower : MonoBehaviour
{
    public static ComixShower Instance;

    public GameObject comix;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ShowComix();
    }

    void Update()
    {

    }

    void ShowComix()
    {
        comix.SetActive(true);
    }
}
