using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Transform track for interpolating between two transform properties.
	/// </summary>
	[TimelineTrack("Transform Track", TimelineTrackGenre.CharacterTrack, CutsceneItemGenre.TransformItem)]
	public class TransformTrack : ActorItemTrack
	{				
	}
}
