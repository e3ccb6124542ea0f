using System.ComponentModel;

namespace Zaldaren.Design.Publish
{
    public sealed class CancelPublishEventArgs : CancelEventArgs
    {
        /// <summary>
        /// This constructor will not be cancelled.
        /// </summary>
        public CancelPublishEventArgs()
            : this(false)
        {
        }

        /// <summary>
        /// Cancel always starts false; Preview only records which kind of publish raised the event.
        /// </summary>
        public CancelPublishEventArgs(bool preview) : base(false)
        {
            this.Preview = preview;
        }

        /// <summary>
        /// True if currently previewing
        /// </summary>
        public bool Preview { get; }
    }
}
