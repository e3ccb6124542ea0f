/*
 * An image stage object that accepts link release events on top of the ones its base supports. It
 * always reports the image accessibility type and adds its marker assets to the slide map.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Drawing.Theme;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Links;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Player.Accessibility;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
	public sealed class bwThreeSixtyImage : bwStageObject
	{
		public const string XML_NODE_NAME = "threesixtyimage";

		public bwThreeSixtyImage()
		{
		}

		public bwThreeSixtyImage(DrawingTheme drawingTheme)
			: base(drawingTheme)
		{
		}

		/// <summary>
		/// Not serialized to either XML or JSON, so it is only set at runtime; when it is null, no
		/// marker assets are added.
		/// </summary>
		[XmlIgnore]
        [JsonIgnore]
		public List<bwAssetBase> MarkerAssets { get; set; }

		/// <summary>
		/// Has no setter, so it always reports image.
		/// </summary>
		[JsonProperty("accType")]
		public eAccType AccType
		{
			get { return eAccType.image; }
		}

		public override bool IsEventSupported(bwEvent evt)
		{
			// Link release is accepted even when the base rejects the event.
			return base.IsEventSupported(evt) || evt is bwEvtLinkRelease;
		}

		public override void AddSlideMapAsset(bwSlideMapRef slideRef)
		{
			base.AddSlideMapAsset(slideRef);

			// Returns after the base call, so the base assets are still added when there are no
			// markers.
			if (MarkerAssets == null)
				return;
			// Since event links can fire for a 360 marker, we need to add the links to
			// the slide map asset collection
			foreach (bwAssetBase linkAsset in MarkerAssets)
			{
				slideRef.AddSlideAsset(linkAsset);
			}
		}
	}
}
