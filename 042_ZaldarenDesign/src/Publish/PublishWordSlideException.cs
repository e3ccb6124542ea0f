/*
 * An exception that carries the slide being processed when it was thrown; the slide is available
 * through IPublishSlideException.SlideReference and can be replaced after construction.
 */
using System;


namespace Zaldaren.Design.Publish
{
    public class PublishWordSlideException : Exception, IPublishSlideException
    {

        public PublishWordSlideException(string message, ISlide slide)
            : base(message)
        {
            this.SlideReference = slide;
        }

        public PublishWordSlideException(string message, Exception innerException, ISlide slide)
            : base(message, innerException)
        {
            this.SlideReference = slide;
        }

        #region IPublishSlideException Members

        public ISlide SlideReference
        {
            get;
            set;
        }

        #endregion
    }
}
