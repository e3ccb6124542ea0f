/*
 * Immutable event data for inserting a slide: a tag, the Guid of the target scene and the Guid of
 * the following slide.
 */
using System;

namespace ElbeLia.Slides
{
    public sealed class SlideInsertEventArgs : EventArgs
    {
        #region ctor's

        public object Tag { get; }

        public Guid AddToSceneGuid { get; }

        public Guid PreviousGuid { get; }

        public Guid NextGuid { get; }

        public SlideInsertEventArgs(object tag, Guid addToSceneGuid, Guid nextGuid)
            : base()
        {
            AddToSceneGuid = addToSceneGuid;
            // The only constructor always leaves PreviousGuid as Guid.Empty.
            PreviousGuid = Guid.Empty;
            NextGuid = nextGuid;
            Tag = tag;
        }

        #endregion
    }
}
