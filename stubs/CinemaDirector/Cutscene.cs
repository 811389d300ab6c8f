// Stand-in for Cinema Director's Cutscene: Play initializes the tracks found under it, then each
// frame advances its time and updates every track, until Duration is reached (then Finished is raised).
using System;
using UnityEngine;

namespace CinemaDirector
{
    public enum CutsceneState { Inactive, Playing }

    public class Cutscene : MonoBehaviour
    {
        public float Duration;
        public event Action<Cutscene> Finished;

        public CutsceneState State { get; private set; }
        public float RunningTime { get; private set; }
        public bool IsPlaying { get { return State == CutsceneState.Playing; } }

        TimelineTrack[] tracks = new TimelineTrack[0];

        public void Play()
        {
            if (IsPlaying) return;
            tracks = GetComponentsInChildren<TimelineTrack>();
            foreach (TimelineTrack track in tracks) track.Initialize();
            RunningTime = 0;
            State = CutsceneState.Playing;
        }

        public void Stop()
        {
            State = CutsceneState.Inactive;
            RunningTime = 0;
        }

        void Update()
        {
            if (!IsPlaying) return;
            float dt = Time.deltaTime;
            RunningTime = Math.Min(RunningTime + dt, Duration);
            foreach (TimelineTrack track in tracks) track.UpdateTrack(RunningTime, dt);
            if (RunningTime < Duration) return;
            Stop();
            Finished?.Invoke(this);
        }
    }
}
