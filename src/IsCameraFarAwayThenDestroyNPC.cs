/*
 * Removes its GameObject once it is 40 or more units from the main camera, checking every 5
 * seconds. With afterQuestComplete set, it waits for GTAQuestSystem.OnQuestCompleted before
 * checking, whatever the quest's result.
 */
using UnityEngine;

public class IsCameraFarAwayThenDestroyNPC : MonoBehaviour
{
    /// <summary>
    /// Read in OnEnable, so it must be set before the component is enabled for the subscription to
    /// happen.
    /// </summary>
    public bool afterQuestComplete;

    Transform m_transformCamera;

    private void OnEnable()
    {
        if (afterQuestComplete)
        {
            GTAQuestSystem.OnQuestCompleted += QuestComplete;
        }
    }

    private void OnDisable()
    {
        if (afterQuestComplete)
        {
            GTAQuestSystem.OnQuestCompleted -= QuestComplete;
        }
    }

    float lastTime;
    void Update()
    {
        if (afterQuestComplete)
        {
            //wait until quest completed
            return;
        }

        lastTime += Time.deltaTime;
        if (lastTime >= 5f)
        {
            lastTime = 0f;

            // The first 5-second tick only caches the camera, so the earliest removal comes at
            // about 10 seconds.
            if (m_transformCamera == null)
            {
                m_transformCamera = Camera.main.transform;
                return;
            }

            if (m_transformCamera == null)
                return;

            if (Vector3.Distance(transform.position, m_transformCamera.position) >= 40)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void QuestComplete(bool state)
    {
        afterQuestComplete = false;
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }
}
