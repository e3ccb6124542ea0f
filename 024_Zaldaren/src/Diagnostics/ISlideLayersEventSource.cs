/*
 * Start and stop pairs for slide layer selection changes and requests; the request's start event
 * carries the layer names.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public partial interface ISlideLayersEventSource : IDisposable, IEventSource
    {
        void SelectionChangeStart();
        void SelectionChangeStop();

        void SelectionRequestStart(string[] slideLayerNames);
        void SelectionRequestStop();
    }
}
