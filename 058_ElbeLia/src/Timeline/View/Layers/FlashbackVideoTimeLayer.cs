/*
 * A timeline layer for flashback video whose visibility also depends on its context being ready to
 * show in the timeline, and which exposes that context under its concrete type.
 */
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;

namespace ElbeLia.Timeline.View.Layers
{
    public sealed class FlashbackVideoTimeLayer : TimeLayer
    {
        public FlashbackVideoTimeLayer(ITimeLayerContext context)
            : base(context) { }

        public override bool Visible
        {
            get
            {
                // With no context, visibility falls back to the base value alone.
                if (TimeLayerContext == null)
                {
                    return base.Visible;
                }

                return base.Visible && TimeLayerContext.ReadyToShowInTimeline;
            }
            set { base.Visible = value; }
        }

        public new FlashbackVideoTimeLayerContext TimeLayerContext
        {
            // A direct cast, so a context of any other type throws InvalidCastException here.
            get { return (FlashbackVideoTimeLayerContext)base.TimeLayerContext; }
        }
    }
}
