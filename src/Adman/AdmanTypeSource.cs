/*
 * Declares the ad player's states, the tag names it knows, and the callback delegate types. It
 * also defines IAdmanSource, a source that takes a request and reports its outcome through
 * OnSuccess or OnFail events.
 */
namespace Adman
{
		public enum AdmanState
		{
			Initial,
			FetchingInfo,
			FirstQuartile,
			Midpoint,
			SecondQuartile,
			ThirdQuartile,
			ReadyForPlayback,
			MissingAd,
			PlaybackAction,
			Playing,
			Rewind,
			Paused,
			Impression,
			PlaybackStarted,
			PlaybackResumed,
			PlaybackStopped,
			PlaybackCompleted,
			Error
		}

		public enum TagName
		{
			CompanionAds,
			Duration,
			Impression,
			Creative,
			TrackingEvents,
			StaticResource,
			MediaFiles,
			Extensions
		}

		public delegate void StateChangedDelegate (AdmanState state);

		public delegate void ChangeProgressDelegate (float position, float length);

		public delegate void BannerEmptyDelegate ();

		public delegate void BannerStringDelegate (string val);

		public delegate void OnSuccessDelegate (AdmanData data);

		public delegate void OnErrorDelegate (string msg);

		public interface IAdmanSource
		{
			/// <summary>
			/// Request returns nothing, so its result reaches callers only through the OnSuccess or
			/// OnFail events below.
			/// </summary>
			void Request (AdmanId id, UserId userId, string preview);

			event OnErrorDelegate OnFail;
			event OnSuccessDelegate OnSuccess;
		}
}
