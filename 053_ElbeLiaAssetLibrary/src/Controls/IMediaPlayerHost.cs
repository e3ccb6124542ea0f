using System;
using System.ComponentModel;

namespace ElbeLia.AssetLibrary.Controls
{
    /// <summary>
    /// Interface that allows for previews to retrieve the details about the video/audio files 
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public interface IMediaPlayerHost : INotifyPropertyChanged
    {
        /// <summary>
        /// Called when [play requested].
        /// </summary>
        event EventHandler PlayRequested;

        /// <summary>
        /// Called when [stop requested].
        /// </summary>
        event EventHandler StopRequested;

        /// <summary>
        /// Gets the media URI.
        /// </summary>
        /// <value>
        /// The media URI.
        /// </value>
        Uri MediaUri { get; }


        /// <summary>
        /// Gets a value indicating whether this instance is playing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is playing; otherwise, <c>false</c>.
        /// </value>
        bool IsPlaying { get; set; }
    }
}
