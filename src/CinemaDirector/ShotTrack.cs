/*
 * Switches camera shots as cutscene time moves. Each shot is a CinemaGlobalAction that is live
 * over [Firetime, Firetime + Duration), and elapsedTime holds the last time seen by all three
 * methods. Initialize resets that time to zero and starts the shot at zero. UpdateTrack compares
 * the old and new times to trigger or end shots whose edges were crossed, in either direction, and
 * SetTime jumps straight to a time. Every trigger raises ShotBegins and every end raises ShotEnds.
 */
using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Track is a container for CinemaActions.
	/// </summary>
	[TimelineTrack("Shot Track", TimelineTrackGenre.GlobalTrack, CutsceneItemGenre.CameraShot)]
	public class ShotTrack : TimelineTrack
	{				
		#region Events
		/// <summary>
		/// Handler for the end of a shot.
		/// </summary>
		public delegate void ShotEndsEventHandler( ShotTrack sender, ShotEventArgs args );
		/// <summary>
		/// Raised when a shot ends.
		/// </summary>
		public event ShotEndsEventHandler ShotEnds;
		
		/// <summary>
		/// Handler for the start of a shot.
		/// </summary>
		public delegate void ShotBeginsEventHandler( ShotTrack sender, ShotEventArgs args );
		/// <summary>
		/// Raised when a shot begins.
		/// </summary>
		public event ShotBeginsEventHandler ShotBegins;
		#endregion //Events

		#region Public Methods
		/// <summary>
		/// Must run before UpdateTrack so that time is measured from zero. All actions are
		/// initialized in a first pass, so the second pass only ends or triggers initialized
		/// actions.
		/// </summary>
		public override void Initialize()
		{
			elapsedTime = 0;
			CinemaGlobalAction defaultShot = null;

			TimelineItem[] items = GetTimelineItems();
			for (int i = 0; i < items.Length; i++)
			{
				CinemaGlobalAction action = items[i] as CinemaGlobalAction;
				action.Initialize();
			}

            for (int i = 0; i < items.Length; i++)
            {
                CinemaGlobalAction shot = items[i] as CinemaGlobalAction;
                // If several shots fire at zero, the last one in item order becomes the default,
                // and the earlier ones are neither ended nor triggered.
                if (shot.Firetime == 0)
                {
                    defaultShot = shot;
                }
                else
                {
                    shot.End();
                }
            }

            if (defaultShot != null)
            {
                defaultShot.Trigger();
                if (ShotBegins != null)
                {
                    ShotBegins(this, new ShotEventArgs(defaultShot));
                }
            }
		}
		
		/// <summary>
		/// Updates the track.
		/// </summary>
		/// <param name="time"></param>
		public override void UpdateTrack(float time, float deltaTime)
		{
			float previousTime = elapsedTime;
			elapsedTime = time;

			TimelineItem[] items = GetTimelineItems();
			for (int iItem = 0; iItem < items.Length; iItem++)
			{
				CinemaGlobalAction item = items[iItem] as CinemaGlobalAction;
				float itemEndtime = item.Firetime + item.Duration;

				// Forward entry: with Firetime 2 and Duration 3 (end 5), moving from 1.9 to 2.1
				// triggers the shot. A jump over the whole window, such as 1 to 6, matches no
				// branch, so that shot is neither triggered nor ended.
				if( (previousTime <= item.Firetime) && 
					(elapsedTime >= item.Firetime) &&
					(elapsedTime < itemEndtime)
				  )
				{
					item.Trigger();
					if (ShotBegins != null)
					{
						ShotBegins(this, new ShotEventArgs(item));
					}
				}
				else if ((previousTime >= itemEndtime) &&
						(elapsedTime < itemEndtime) &&
						(elapsedTime >= item.Firetime)
						)
				{
					// Backward entry from past the end: moving from 6 to 4 triggers the same shot
					// again.
					item.Trigger();
					if (ShotBegins != null)
					{
						ShotBegins(this, new ShotEventArgs(item));
					}
				}
				else if ((previousTime >= item.Firetime) &&
						(previousTime < itemEndtime) && 
						(elapsedTime >= itemEndtime)
						)
				{
					// Forward exit: moving from 4 to 5.2 ends the shot.
					item.End();
					if (ShotEnds != null)
					{
						ShotEnds(this, new ShotEventArgs(item));
					}
				}
				else if ((previousTime > item.Firetime) &&
						(previousTime < itemEndtime) &&
						(elapsedTime < (item.Firetime)))
				{
					// Backward exit past the start: moving from 3 to 1 ends the shot.
					item.End();
					if (ShotEnds != null)
					{
						ShotEnds(this, new ShotEventArgs(item));
					}
				}
			}
		}
		
		/// <summary>
		/// Jumps to the given time, ending the current shot and triggering the shot at that time.
		/// </summary>
		/// <param name="time"></param>
		public override void SetTime(float time)
		{
			CinemaGlobalAction currentShot = null, nextShot = null;

			TimelineItem[] items = GetTimelineItems();
			for (int iItem = 0; iItem < items.Length; iItem++)
			{
				CinemaGlobalAction item = items[iItem] as CinemaGlobalAction;

				float itemEndtime = item.Firetime + item.Duration;
				// Where windows overlap, the later item in order wins for both the current and the
				// next shot.
				if (elapsedTime >= item.Firetime && elapsedTime < itemEndtime)
				{
					currentShot = item;
				}
				if (time >= item.Firetime && time < itemEndtime)
				{
					nextShot = item;
				}
			}

			// When one shot covers both times, nothing is ended or retriggered.
			if (nextShot != currentShot)
			{
				if (currentShot != null)
				{
					currentShot.End();
					if (ShotEnds != null)
					{
						ShotEnds(this, new ShotEventArgs(currentShot));
					}
				}

				if (nextShot != null)
				{
					nextShot.Trigger();
					if (ShotBegins != null)
					{
						ShotBegins(this, new ShotEventArgs(nextShot));
					}
				}
			}

			// Stored last, because the search above must use the old time.
			elapsedTime = time;
		}
		#endregion //Public Methods
	}
}
