// Stand-in for Cinema Director's shot event arguments, track and item genres, and the TimelineTrack attribute.
using System;

namespace CinemaDirector
{
    public enum TimelineTrackGenre { ActorTrack, GlobalTrack, MultiActorTrack, CharacterTrack }

    public enum CutsceneItemGenre { CameraShot, TransformItem }

    public class ShotEventArgs : EventArgs
    {
        public ShotEventArgs(CinemaGlobalAction shot)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TimelineTrackAttribute : Attribute
    {
        public TimelineTrackAttribute(string label, TimelineTrackGenre trackGenre, params CutsceneItemGenre[] allowedItemGenres)
        {
        }
    }
}
