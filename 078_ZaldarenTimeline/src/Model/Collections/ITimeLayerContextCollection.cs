/*
 * Defines the history-tracked collection of contexts on one time item, a handler type for context
 * events, layer and selection queries, and two ways to get sorted order.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Utility;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Threading;

namespace Zaldaren.Timeline.Model.Collections
{
    /// <summary>
    /// Same signature as TimeLayerContextEvent, but the two delegate types are not interchangeable
    /// without conversion.
    /// </summary>
    public delegate void TimeLayerContextEventHandler(object sender, TimeLayerContextEventArgs e);

    /// <summary>
    ///     Represents a collection of TimeLayerContext.
    /// </summary>
    public interface ITimeLayerContextCollection : IHistoryCollectionBase<ITimeLayerContext>
    {
        /// <summary>
        /// Has a setter, unlike ITimeLayerContext.Time, which is read-only.
        /// </summary>
        ITime Time { get; set; }

        IEnumerable<Layer> Layers { get; }

        bool HasSelectedLayers { get; }

        string VersionHash { get; }

        void CacheTimeBeforeAndAfter();

        /// <summary>
        /// Sorts the TimeLayerContexts depending on their Time Attribute.
        /// </summary>
        void SortTimeLayerContexts();

        /// <summary>
        /// Returns a read-only sorted view, whereas SortTimeLayerContexts reorders the collection
        /// itself.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<ITimeLayerContext> AsReadOnlySorted();
    }
}
