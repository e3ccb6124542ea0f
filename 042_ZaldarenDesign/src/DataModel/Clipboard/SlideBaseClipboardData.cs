/*
 * Base clipboard payload for slide-like items. It snapshots the given slides, tags each with its
 * old size and the source project Guid, and pools their custom text styles by slide Guid. Unless
 * the operation is a duplicate, it also walks each slide's master slides to merge their feature
 * names, collects those masters' assets and variables, and adds master slides to the project data.
 * Instances created by deserialization dispose their slides, while the copying side leaves them
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Design.TextStyles.Model;


namespace Zaldaren.Design.DataModel.Clipboard
{
	[Serializable]
	public abstract class SlideBaseClipboardData<T> : ClipboardDataBase, IDeserializationCallback where T : class, ISlideBase
	{
		public const string OldSizeProp = "oldsize";
		public const string OldProjGuidProp = "oldprojguid";
		/// <summary>
		/// Not serialized, so it is false on the copying side and set only by OnDeserialization.
		/// </summary>
		[NonSerialized]
		private bool disposeSlides;

		public List<T> Slides { get; }

		/// <summary>
		/// Key: Slide Guid, Value: Slide TextStyles IEnumerable.
		/// </summary>
		public IDictionary<Guid, IEnumerable<ITextStyle>> CustomTextStyles { get; } =
			new Dictionary<Guid, IEnumerable<ITextStyle>>();

		protected SlideBaseClipboardData(IProject project, IEnumerable<T> slides, bool createNewVariables, bool isDuplicateOperation)
			: base(project, createNewVariables)
		{
			Slides = slides.ToList();
			// The tags go onto the original slide objects before any project data is gathered.
			GetExtraData(project.Guid);
            HashSet<string> manifestFeatureNames = new HashSet<string>();

			List<IMasterSlide> masterSlides = new List<IMasterSlide>();
			foreach (var slide in Slides)
			{
				AddCustomTextStyles(slide);
				manifestFeatureNames.UnionWith(slide.ManifestFeatureNames);

				// A duplicate operation skips master slide handling entirely.
				if (!isDuplicateOperation)
				{
					//get manifest features
					foreach (var masterSlide in GetMasterSlides(slide))
					{
						// The list check keeps each master slide once, even when several slides
						// share it.
						if (!masterSlides.Contains(masterSlide))
						{
							manifestFeatureNames.UnionWith(masterSlide.ManifestFeatureNames);
							masterSlides.Add(masterSlide);
						}
					}
				}

			}
			ManifestFeatureNames = manifestFeatureNames;

			//add master slides for instancing without pasting
			if (masterSlides.Count > 0)
			{
				// Master slides supply assets and variables, but not extra data.
				var supporter2 = masterSlides.OfType<IClipboardProjectDataProvider>().ToList();
				ProjectData.Assets.GetAssets(project, supporter2);
				ProjectData.Variables.GetVariables(project, supporter2);
			}

			var supporter1 = Slides.OfType<IClipboardProjectDataProvider>().ToList();
			ProjectData.Assets.GetAssets(project, supporter1);
			ProjectData.Variables.GetVariables(project, supporter1);

			//add master slides for new projects
			if (!isDuplicateOperation)
			{
				// Master slides are gathered here from the slides themselves, separately from the
				// masterSlides list above.
				ProjectData.MasterSlides.GetMasterSlides(project, supporter1);
			}

			ProjectData.ExtraData.GetExtraData(project, supporter1);
        }

		protected override void DisposeManagedResources()
		{
			base.DisposeManagedResources();
			// Only a deserialized instance disposes the slides.
			if (disposeSlides)
			{
				foreach (var slide in Slides)
					((IDisposable)slide).Dispose();
			}
		}

		public void OnDeserialization(object sender)
		{
			disposeSlides = true;
		}

		protected virtual IList<IMasterSlide> GetMasterSlides(T slide)
		{
			// Returns a one-item list holding the layout's master, or an empty list when the slide
			// has no layout.
			var layout = slide.GetLayoutCore(slide.Project);
			if (layout != null)
				return new List<IMasterSlide> { layout.MasterSlide };
			return new List<IMasterSlide>();
		}

		private void GetExtraData(Guid projectGuid)
		{
			foreach (var slide in Slides)
			{
				// The same slide objects that are copied get overwritten tags on each copy.
				slide.AdditionalProperties[OldSizeProp] = slide.Size;
				slide.AdditionalProperties[OldProjGuidProp] = projectGuid;
			}
		}

		/// <summary>
		/// Add the slide's custom styles to the clipboard style pool dictionary.
		/// </summary>
		private void AddCustomTextStyles(ISlideBase slideBase)
		{
			var customStyles = slideBase.TextStyles.Where(style => style.Type.IsCustom()).ToList();
			// Slides without custom styles get no entry; Dictionary.Add throws if two slides share
			// a Guid.
			if (customStyles.Any())
				CustomTextStyles.Add(slideBase.Guid, customStyles);
		}
	}
}
