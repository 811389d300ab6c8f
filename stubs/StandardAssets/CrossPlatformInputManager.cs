// Stand-in for Standard Assets' CrossPlatformInputManager: virtual axes and buttons set by on-screen
// controls (SetAxis, SetButtonDown), else Input's axes and buttons.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();

        static CrossPlatformInputManager() { Engine.Resetting += () => { axes.Clear(); downFrames.Clear(); }; }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        // A virtual axis at rest (0) lets Input's axis through, so keys work beside on-screen controls.
        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) && value != 0f ? value : Input.GetAxis(name);
        }

        // A virtual press is seen in the frame after it is set, as a button event between frames.
        public static void SetButtonDown(string name)
        {
            downFrames[name] = Time.frameCount;
        }

        public static bool GetButtonDown(string name)
        {
            return InFrame(downFrames, name) || Input.GetButtonDown(name);
        }

        public static bool GetButtonUp(string name)
        {
            return Input.GetButtonUp(name);
        }

        static bool InFrame(Dictionary<string, int> frames, string name)
        {
            int frame;
            return frames.TryGetValue(name, out frame) && frame == Time.frameCount - 1;
        }
    }
}
