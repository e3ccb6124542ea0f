using System;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// A publish to HTML5 that failed on one slide: the player's slide object, tagged with the
    /// project's slide, lets the failure dialog point at the slide that caused it.
    /// </summary>
    public class PublishHtmlSlideException : Exception
    {
        public PublishHtmlSlideException(string message, Exception innerException, bwSlide slideReference)
            : base(message, innerException)
        {
            SlideReference = slideReference;
        }

        public bwSlide SlideReference { get; }
    }
}
