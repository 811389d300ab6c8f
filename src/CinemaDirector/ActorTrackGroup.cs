/*
 * Holds the one Transform this group's tracks act on, serialized so the binding assigned in the
 * editor is saved with the scene.
 */
using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Track group bound to a single actor.
	/// </summary>
	[TrackGroupAttribute("Actor Track Group", TimelineTrackGenre.ActorTrack)]
	public class ActorTrackGroup : TrackGroup 
	{
		[SerializeField]
		private Transform actor;

		public Transform Actor
		{
			get { return actor; }
			set { actor = value; }
		}

	}
}
