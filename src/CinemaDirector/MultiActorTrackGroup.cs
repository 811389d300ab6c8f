/*
 * Serializes the list of actor Transforms for this group. The list starts empty, and the setter
 * replaces the whole list instead of copying into it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector
{
	/// <summary>
	/// Track group bound to a list of actors.
	/// </summary>
	[TrackGroupAttribute("MultiActor Track Group", TimelineTrackGenre.MultiActorTrack)]
	public class MultiActorTrackGroup : TrackGroup 
	{
		[SerializeField]
		private List<Transform> actors = new List<Transform>();

		public List<Transform> Actors
		{
			get { return actors; }
			set { actors = value; }
		}

	}
}
