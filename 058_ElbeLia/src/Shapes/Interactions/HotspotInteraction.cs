/*
 * Hotspot interaction that takes all its behaviour from FreeFormHotspotInteraction, with each
 * constructor only forwarding to the base. It overrides just its XML element name, interaction
 * type and tab-stop behaviour, and it reports itself as not free-form.
 */
using Zaldaren;
using System;
using System.Xml.Linq;
using Zaldaren.Design.TabOrder;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Interactions
{
	[Serializable]
	public sealed class HotspotInteraction : FreeFormHotspotInteraction
	{
		public const string LocalName = "hotSpotIntr";
		protected override XName XName => LocalName;

		public HotspotInteraction()
		{
		}

		public HotspotInteraction(HotspotInteraction other, CopyOptions copyOptions) : base(other, copyOptions)
		{
		}

		public HotspotInteraction(XElement xelement, IXContext context) : base(xelement, context)
		{
		}
		
		private HotspotInteraction(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Reports false even though the class derives from FreeFormHotspotInteraction.
		/// </summary>
		public override bool IsFreeForm => false;

		public override InteractionType InteractionType => InteractionType.HotSpot;
		public override InteractionTabStopBehavior TabStopBehavior => InteractionTabStopBehavior.Default;
	}
}
