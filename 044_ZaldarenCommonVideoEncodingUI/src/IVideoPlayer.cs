/*
 * Defines the playback control surface a video player exposes: timing, picture adjustments,
 * overlay display, frame saving and scale.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public interface IVideoPlayer
	{
		#region Public Properties
		int DurationMilliseconds { get; }
		
		int CurrentPositionMilliseconds { get; }
		
		int Brightness { get; set; }
		
		int Contrast { get; set; }
		
		int Gamma { get; set; }
		
		float OverlayTransparency { get; set; }
		#endregion
		
		#region Public Methods
		void Play();

		void Pause();

		void Stop();
		
		void ShowOverlay(bool force);
		
		void ShowVideo(bool force);
	
		/// <summary>
		/// Takes a file name and returns a bool result to the caller.
		/// </summary>
		bool SaveFrame(string fileName);
		#endregion

		double VideoScale { get; }
	}
}
