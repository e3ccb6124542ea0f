/*
 * Builds IActivity objects for stage edits (moving, resizing and selecting shapes) over
 * StageEventSource. Each generic factory stores its arguments, a caller-supplied TState and a
 * callback in one tuple given to Create, so the lambdas capture nothing. The callback runs only
 * when the stop lambda does, so it reports results known at the end of the edit. The start events
 * take values known up front; the stop events take what the callback returns.
 */
namespace Zaldaren.Diagnostics.Instrumentation
{
    using System;

    public sealed class StageActivities : Activities<StageEventSource>
    {
        public StageActivities(StageEventSource eventSource)
            : base(eventSource)
        {
        }

        /// <summary>
        /// The start event logs nothing. The stop event logs movedCountFunc(state), which is
        /// evaluated only when the stop lambda runs.
        /// </summary>
        public IActivity MoveSelection<TState>(
            TState state, 
            Func<TState, int> movedCountFunc)

        {
            return Create(
                (state, movedCountFunc),
                (eventSource, _) => eventSource.MoveSelectionStart(),
                (eventSource, value) => eventSource.MoveSelectionStop(value.movedCountFunc(value.state))
            );
        }

        public IActivity ResizeSelection<TState>(
            TState state, 
            Func<TState, int> resizedCountFunc)

        {
            return Create(
                (state, resizedCountFunc),
                (eventSource, _) => eventSource.ResizeSelectionStart(),
                (eventSource, value) => eventSource.ResizeSelectionStop(value.resizedCountFunc(value.state))
            );
        }

        /// <summary>
        /// Start logs the five arguments as given; stop logs the four values movedFunc returns and
        /// no reason. For example, with reason 2 at (10, 20), start writes 2, typeName,
        /// displayName, 10 and 20; if movedFunc then returns a tuple ending in 35 and 20, stop
        /// writes those values.
        /// </summary>
        public IActivity MoveShape<TState>(
            int moveReason, 
            string typeName, 
            string displayName,
            float left, 
            float top,
            TState state,
            Func<TState, (string, string, float, float)> movedFunc)
        {
            return Create((moveReason, typeName, displayName, left, top, state, movedFunc),
                (eventSource, value) => eventSource.MoveShapeStart(value.moveReason, value.typeName, value.displayName, value.left, value.top),
                (eventSource, value) =>
                {
                    // Items 1 to 4 map by position to the typeName, displayName, left and top
                    // parameters of MoveShapeStop.
                    var triple = value.movedFunc(value.state);
                    eventSource.MoveShapeStop(triple.Item1, triple.Item2, triple.Item3, triple.Item4);
                }
            );
        }  

        public IActivity ResizeShape<TState>(
            int resizeReason, 
            string typeName, 
            string displayName,
            float width, 
            float height,
            TState state,
            Func<TState, (string, string, float, float)> resizedFunc)
        {
            return Create((resizeReason, typeName, displayName, width, height, state, resizedFunc),
                (eventSource, value) => eventSource.ResizeShapeStart(value.resizeReason, value.typeName, value.displayName, value.width, value.height),
                (eventSource, value) =>
                {
                    var tuple = value.resizedFunc(value.state);
                    eventSource.ResizeShapeStop(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4);
                }
            );    
        }  

        public IActivity SelectionChange()
        {
            return Create(
                eventSource => eventSource.SelectionChangeStart(),
                eventSource => eventSource.SelectionChangeStop()
            );
        }

        /// <summary>
        /// Start and stop write the same three values, so the pair differs only in event ID and
        /// timing.
        /// </summary>
        public IActivity SelectShape(ulong reason, string typeName, string displayName)
        {
            return Create(
                (reason, typeName, displayName),
                (eventSource, value) => eventSource.SelectShapeStart(value.reason, value.typeName, value.displayName),
                (eventSource, value) => eventSource.SelectShapeStop(value.reason, value.typeName, value.displayName)
            );
        }
    }
}
