using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Default track group. Only one per cutscene should be used.
	/// </summary>
	[TrackGroupAttribute("Director Group", TimelineTrackGenre.GlobalTrack)]
	public sealed class DirectorGroup : TrackGroup 
	{
	}
}
