// Stand-in for Cinema Director's TrackGroup: a group of tracks under a cutscene (base of the game's track groups).
using UnityEngine;

namespace CinemaDirector
{
    public abstract class TrackGroup : MonoBehaviour
    {
    }
}
