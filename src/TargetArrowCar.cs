/*
 * Spawns an arrow above this car through JoinArrow on Start and then removes the component, unless
 * destroyIsQuestComplete is set: then it stays and destroys the car whenever GTAQuestSystem raises
 * OnQuestCompleted.
 */
using UnityEngine;

public class TargetArrowCar : MonoBehaviour
{
    public JoinArrow.ColorArrow type;
    public bool destroyIsQuestComplete;

    public bool isBigCar = true;

    void Start()
    {
        JoinArrow.TargetArrowCar(gameObject, type, isBigCar);
        if (!destroyIsQuestComplete)
            Destroy(this);
    }

    void OnEnable()
    {
        if(destroyIsQuestComplete)
        {
            GTAQuestSystem.OnQuestCompleted += QuestComplete;
        }
    }

    void OnDisable()
    {
        if(destroyIsQuestComplete)
        {
            GTAQuestSystem.OnQuestCompleted -= QuestComplete;
        }
    }

    /// <summary>
    /// The quest result is ignored, so success and failure both destroy the car.
    /// </summary>
    void QuestComplete(bool result)
    {
        Destroy(gameObject);
    }
}
