/*
 * Captures a set of shapes for the clipboard. Before cloning, it writes into each original shape's
 * AdditionalProperties its slide location, slide size and designed slide size, plus the actual
 * rotation for shapes whose parent is not also copied. From the originals it also gathers feature
 * names, text styles (including those of shapes nested in states) and per-shape text base formats.
 * It then replaces Shapes with clones and collects assets, variables and extra data from those
 * clones. Deserialization sets IsPasting, which stops disposal from disposing the pasted shapes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.DataModel.Clipboard
{
	[Serializable]
	public sealed class ShapeClipboardData : ClipboardDataBase, IShapeClipboardData, IDeserializationCallback
	{
		public const string ActualRotationProp = "actualrotation";
		public static readonly DataFormats.Format DataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(ShapeClipboardData));
		public const string SlideLocationProp = "slideloc";
		public const string OldSlideSizeProp = "oldsize";
		public const string OldDesignedSlideSizeProp = "oldDesignedSlideSizeProp";
		/// <summary>
		/// Keyed by source shape Guid and filled once in the constructor from the original shapes.
		/// </summary>
		private IDictionary<Guid, ITextBaseFormat> textBaseFormats;

		public int ThemeColorsHash { get; set; }

		public List<IShape> Shapes { get; }

		public bool IsPasting { get; set; }

		public bool IsCutting { get; set; }

		public bool IsDuplicateTimeManagerOperation { get; set; }

		public IEnumerable<ITextStyle> TextStyles { get; private set; }

		public Guid SourceRootSlideGuid { get; }

		public ShapeClipboardData(IProject project, IEnumerable<IShape> shapes)
			: base(project, false)
		{
			// Copies the incoming sequence so the original shapes can be annotated before cloning.
			Shapes = new List<IShape>(shapes);
			AddSlideLocations(Shapes);
			AddSlideSizes(Shapes);
			AddDesignedSlideSizes(Shapes);
			AddRotations();
			AddManifestFeatureNames();
			AddTextStyles();
			AddITextBaseFormats();
			if (Shapes.Count > 0)
			{
				// The theme hash and the root slide Guid come only from the first shape; with no
				// shapes, both keep their defaults.
				ThemeColorsHash = Shapes[0].Slide.ThemeColors.GetHashCode();
				SourceRootSlideGuid = Shapes[0].Slide.RootSlide.Guid;
			}

			// The clone context carries this instance, and a null clone result becomes an empty
			// list, so Shapes is not null afterwards.
			Shapes = (ObjectCloner.Clone(Shapes, new StreamingContext(StreamingContextStates.Clone, this)) ?? new List<IShape>());
			// False on the copying side; only OnDeserialization turns it on.
			IsPasting = false;
			// Project data is collected from the clones, not from the originals.
			var supporter1 = Shapes.OfType<IClipboardProjectDataProvider>().ToList();
			ProjectData.Assets.GetAssets(project, supporter1);
			ProjectData.Variables.GetVariables(project, supporter1);
			ProjectData.ExtraData.GetExtraData(project, supporter1);
		}

		public override IDataObject GetDataObject()
		{
			var dataObject = base.GetDataObject();
			// Stored with autoConvert false under this type's own format name.
			dataObject.SetData(DataFormat.Name, false, this);
			return dataObject;
		}

		protected override void DisposeManagedResources()
		{
			base.DisposeManagedResources();
			// A deserialized instance leaves its shapes undisposed; only the copying side disposes
			// its clones.
			if (IsPasting)
				return;
			foreach (var shape in Shapes)
				((IDisposable)shape).Dispose();
			Shapes.Clear();
		}

		public void OnDeserialization(object sender)
		{
			IsPasting = true;
		}

		public ITextBaseFormat GetTextBaseFormat(Guid sourceShapeGuid)
		{
			// Returns null for shapes that had no text base format when they were copied.
			if (!textBaseFormats.TryGetValue(sourceShapeGuid, out ITextBaseFormat result))
				return null;
			return result;
		}

		private void AddTextStyles()
		{
			var textStyles = new HashSet<ITextStyle>();
			// Recursive: it adds each style referenced in the text and the slide's default style,
			// then repeats for shapes inside every state; the set drops duplicates.
			void AddShapeTextStyles(IShape shape)
			{
				Text.DocumentStateHelper.GetStyles(shape.Text).ForEach(styleId => { textStyles.Add(shape.Slide.TextStyles.GetTextStyle(new Text.Xml.TextStyleRef(styleId))); });
				textStyles.Add(shape.Slide.TextStyles.DefaultStyle);
				shape.States.ForEach(state => { state.Shapes.ForEach(AddShapeTextStyles); });
			}
			Shapes.ForEach(AddShapeTextStyles);
			TextStyles = textStyles;
		}

		private void AddITextBaseFormats()
		{
			textBaseFormats = new Dictionary<Guid, ITextBaseFormat>();

			Shapes.ForEach(shape =>
			{
				// Only shapes implementing ITextBaseFormat are recorded, and the first entry for a
				// Guid is kept.
				if (shape is ITextBaseFormat textBaseFormatSource &&
					!textBaseFormats.ContainsKey(shape.Guid))
				{
					textBaseFormats.Add(
						shape.Guid,
						new ClipboardTextBaseFormat(
							textBaseFormatSource,
							shape.Slide.ThemeColors,
							shape.Slide.ColorScheme));
				}
			});
		}

		private void AddManifestFeatureNames()
		{
			var manifestFeatureNames = new HashSet<string>();
			Shapes.ForEach(shape => { manifestFeatureNames.UnionWith(shape.ManifestFeatureNames); });
			ManifestFeatureNames = manifestFeatureNames;
		}

		private void AddRotations()
		{
			// A shape copied without its parent keeps its ActualRotation, while a shape whose
			// parent is also copied drops any stored rotation.
			foreach (var shape in Shapes)
				if (shape.HasParent && !Shapes.Contains(shape.Parent))
				{
					shape.AdditionalProperties[ActualRotationProp] = shape.Layer.ActualRotation;
				}
				else
				{
					shape.AdditionalProperties.Remove(ActualRotationProp);
				}
		}

		private static void AddSlideLocations(IEnumerable<IShape> shapes)
		{
			foreach (var shape in shapes)
			{
				var location = shape.Slide.Location;
				// An empty location or size removes the property instead of storing it, so no
				// stale value remains; AddSlideSizes follows the same rule.
				if (!location.IsEmpty)
				{
					shape.AdditionalProperties[SlideLocationProp] = location;
				}
				else
				{
					shape.AdditionalProperties.Remove(SlideLocationProp);
				}
			}
		}

		private static void AddSlideSizes(IEnumerable<IShape> shapes)
		{
			foreach (var shape in shapes)
			{
				var size = shape.Slide.Size;
				if (!size.IsEmpty)
				{
					shape.AdditionalProperties[OldSlideSizeProp] = size;
				}
				else
				{
					shape.AdditionalProperties.Remove(OldSlideSizeProp);
				}
			}
		}

		private static void AddDesignedSlideSizes(IEnumerable<IShape> shapes)
		{
			foreach (var shape in shapes)
				shape.AdditionalProperties[OldDesignedSlideSizeProp] = shape.DesignedSlideSize;
		}
	}
}
