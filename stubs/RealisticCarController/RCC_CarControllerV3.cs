// Stand-in for Realistic Car Controller's RCC_CarControllerV3: a car's inputs and engine state, and the list of live cars.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public static List<Transform> listCarControllers = new List<Transform>();

    public float gasInput, brakeInput, steerInput;
    public bool sleepingRigid;
    public bool canControl = true;
    public bool engineRunning;

    void OnEnable()
    {
        listCarControllers.RemoveAll(t => t == null);
        listCarControllers.Add(transform);
    }

    void OnDisable()
    {
        listCarControllers.Remove(transform);
    }

    public IEnumerator StartEngine()
    {
        engineRunning = true;
        yield break;
    }

    // The nearest live car within distance of position, else null.
    public static Transform CompareDistanceToCar(Vector3 position, float distance)
    {
        Transform nearest = null;
        float best = distance;
        foreach (Transform car in listCarControllers)
        {
            if (car == null) continue;
            float d = Vector3.Distance(position, car.position);
            if (d <= best) { best = d; nearest = car; }
        }
        return nearest;
    }
}
