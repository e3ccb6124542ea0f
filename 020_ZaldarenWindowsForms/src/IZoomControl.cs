using System;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for a zoom control.
    /// </summary>
    public interface IZoomControl
    {
        /// <summary>
        /// Gets the minimum zoom percent.
        /// </summary>
        /// <value>The minimum zoom percent.</value>
        int MinZoomPercent { get; }

        /// <summary>
        /// Gets the middle zoom percent.
        /// </summary>
        ///<value>The middle zoom percent.</value>
        int MidZoomPercent { get; }

        /// <summary>
        /// Gets the maximum zoom percent.
        /// </summary>
        /// <value>The maximum zoom percent.</value>
        int MaxZoomPercent { get; }

        /// <summary>
        /// Gets or sets the zoom percent.
        /// </summary>
        /// <value>The zoom percent.</value>
        float ZoomPercent { get; set; }

        /// <summary>
        /// Gets or sets the size of the image.
        /// </summary>
        /// <value>The size of the image.</value>
        ImageSize ImageSize { get; set; }

        /// <summary>
        /// Prevents raising the zoom percent and image size change events.
        /// <para />
        /// You must call <see cref="EndUpdate">End Update</see> for the <see cref="ZoomChanged">ImageSizeChanged</see> and
        /// <see cref="ZoomChanged">ZoomPercentChanged</see> events to be raised.
        /// </summary>
        /// <returns>An object that you must dispose to call <see cref="EndUpdate">End Update</see>.</returns>
        IDisposable BeginUpdate(object userState);

        /// <summary>
        /// Call with the result of <see cref="BeginUpdate">Begin Update</see> to end updating.
        /// </summary>
        void EndUpdate(object userState);

        /// <summary>
        /// Unbinds the zoom control from listen and controlling an image viewer.
        /// </summary>
        void Unbind();

        /// <summary>
        /// Raised for both zoom percent and image size changes, but only after EndUpdate once
        /// BeginUpdate has been called, so a batch of changes yields one notification.
        /// </summary>
        event EventHandler ZoomChanged;
    }

    /// <summary>
    /// Enumeration of image sizes for the image component
    /// </summary>
    public enum ImageSize
    {
        /// <summary>
        /// Indicates that the image fits in the window
        /// </summary>
        FitInWindow,

        /// <summary>
        /// Indicates the zoom value fits the page width
        /// </summary>
        PageWidth,

        /// <summary>
        /// Indicates the zoom value is a percentage
        /// </summary>
        Percentage
    }
}
