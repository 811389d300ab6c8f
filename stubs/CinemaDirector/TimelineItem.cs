// Stand-in for Cinema Director's TimelineItem and CinemaGlobalAction: an item fires at Firetime on its
// track; a global action lasts Duration and is triggered and ended by the track.
using UnityEngine;

namespace CinemaDirector
{
    public abstract class TimelineItem : MonoBehaviour
    {
        public float Firetime;

        public virtual void Initialize()
        {
        }
    }

    public abstract class CinemaGlobalAction : TimelineItem
    {
        public float Duration;

        public abstract void Trigger();
        public abstract void End();
    }
}
