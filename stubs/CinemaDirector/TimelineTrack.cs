// Stand-in for Cinema Director's TimelineTrack and ActorItemTrack: a track keeps the cutscene time it
// was last brought to and holds its timeline items as child components.
using UnityEngine;

namespace CinemaDirector
{
    public abstract class TimelineTrack : MonoBehaviour
    {
        protected float elapsedTime;

        public virtual void Initialize()
        {
            elapsedTime = 0;
        }

        public virtual void UpdateTrack(float time, float deltaTime)
        {
            elapsedTime = time;
        }

        public virtual void SetTime(float time)
        {
            elapsedTime = time;
        }

        public TimelineItem[] GetTimelineItems()
        {
            return GetComponentsInChildren<TimelineItem>();
        }
    }

    public abstract class ActorItemTrack : TimelineTrack
    {
    }
}
