/*
 * Turns an ordered run of media items into renderables for a RenderableSequence and inserts a
 * transition wherever one item's range overlaps the next. Each item becomes a RenderableMedia,
 * found by media guid, whose time is mapped from item time to media time. It is held back as
 * previous until the next item shows whether its range must be trimmed around a transition.
 */
using System;
using System.Collections.Generic;

using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Collections;
using Zaldaren.Replay.Model.Drawing;
using Zaldaren.Replay.Model.Project;
using Zaldaren.Replay.Platform;

#pragma warning disable 0618

namespace Zaldaren.Replay.Platform
{
    internal class TransitionedMediaSequence : RenderableSequence
    {

        public TransitionedMediaSequence(IEnumerable<IMediaItem> items, IContentTransition contentTransition, IEnumerable<Media> mediae)
            : base(CreateRenderables(items, contentTransition, mediae))
        {
        }


        private static IEnumerable<IRenderable> CreateRenderables(IEnumerable<IMediaItem> item, IContentTransition contentTransition, IEnumerable<Media> mediae)
        {
            using (var previous = new Interop.RenderableHandle())
            {
                // render sequence which transitions between the acceding item
                var result = new List<IRenderable>();

                foreach (var i in item)
                {
                    var media = mediae.Get(i.Media.Guid);
                    var mediaBegin = i.MediaBegin;

                    using (var current = new Interop.RenderableHandle(new RenderableMedia(media, i.SourceVideoStreamSelection, i.SourceAudioStreamSelection, i.EffectiveAudioGain(), i.Range, TimeMaps.Offset((RationalTime)i.Range.Begin, (RationalTime)mediaBegin))))
                    {
                        current.get().IsSecondary = i.IsSecondary;

                        // Nothing is emitted for previous unless this op_Implicit check passes.
                        // When it does, previous is emitted either alone or followed by a
                        // transition.
                        if (previous.op_Implicit() != null)
                        {
                            // Only bother adding a transition if there is an overlap
                            if (previous.get().Range.End > current.get().Range.Begin)
                            {
                                var end = previous.get().Range.End;
                                // Example: previous 0–10 and current 8–20 give a transition of
                                // 8–10, trim previous to 0–8 and trim current to 10–20. The three
                                // pieces then cover 0–20 without overlap.
                                var transitionRange = TimeRange.FromBeginEnd(current.get().Range.Begin, end);
                                var transition = new RenderablePumpTransition(transitionRange, contentTransition, previous.get(), current.get());

                                var previousRemainingEnd = transitionRange.Begin;
                                var previousRemainingRange = TimeRange.FromBeginEnd(previous.get().Range.Begin, previousRemainingEnd);
                                previous.get().Range = previousRemainingRange;

                                var currentEnd = current.get().Range.End;
                                var currentRemainingBegin = transitionRange.End;
                                var currentRemainingRange = TimeRange.FromBeginEnd(currentRemainingBegin, currentEnd);
                                current.get().Range = currentRemainingRange;

                                // Output order is previous, then transition. Current is not added
                                // yet because the next item may still trim its end.
                                result.Add(previous.release());
                                result.Add(transition);
                            }
                            else
                            {
                                result.Add(previous.release());
                            }
                        }

                        // Current's renderable moves into previous, to be emitted on a later
                        // iteration or after the loop.
                        previous.reset(current.release());
                    }

                }

                // Emits the final item, which has no following item to trim it.
                if (previous.op_Implicit() != null)
                    result.Add(previous.release());

                // An empty item sequence yields an empty list.
                return result;
            }
        }


        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
