/*
 * Forwards slide metadata rendering to an inner renderer and returns the result converted to a
 * byte array by Convert.ToBytes. Because the class derives from MarshalByRefObject, remote callers
 * reach it through a proxy rather than a copy.
 */
using Zaldaren.ThreeSixty.Remoting.Model;
using System;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class SlideMetaRenderer : MarshalByRefObject, ISlideMetaRenderer
    {
        private readonly ThreeSixty.Model.ISlideMetaRenderer slideMetaRenderer;

        public SlideMetaRenderer(ThreeSixty.Model.ISlideMetaRenderer slideMetaRenderer)
        {
            this.slideMetaRenderer = slideMetaRenderer;
        }

        public byte[] Render(string templateId, string slideId)
        {
            _ = new[] { templateId, slideId };
            return Convert.ToBytes(() => slideMetaRenderer.Render(templateId, slideId));
        }
    }
}
