/*
 * Marks a track group class with a display label and the track genres it accepts. The params
 * constructor copies the genres into a list, and AllowedTrackGenres returns a new array on every
 * read, so callers cannot change the stored list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace CinemaDirector
{
	[AttributeUsageAttribute( AttributeTargets.Class )]
	public class TrackGroupAttribute : Attribute
	{
		private string label;
		private List<TimelineTrackGenre> trackGenres = new List<TimelineTrackGenre>();

		/// <summary>
		/// Labels a track group and lists the track genres it allows.
		/// </summary>
		/// <example>
		///	[TrackGroup("Actor Track Group", TimelineTrackGenre.ActorTrack)]
		/// </example>
		/// <param name="label">Label of the track group</param>
		/// <param name="TrackGenres">Track genres allowed in the group</param>
		public TrackGroupAttribute( string label, params TimelineTrackGenre[] TrackGenres )
		{
			this.label = label;
			// Calling with no genres leaves an empty allowed list.
			this.trackGenres.AddRange(TrackGenres);
		}

		public string Label
		{
			get{return this.label;}
		}

		public TimelineTrackGenre[] AllowedTrackGenres
		{
			get{return this.trackGenres.ToArray();}
		}
	}
}
