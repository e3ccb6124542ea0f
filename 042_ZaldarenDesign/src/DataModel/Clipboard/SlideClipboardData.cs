/*
 * Slide clipboard payload that adds itself to the base data object under its own version-specific
 * format. Master slide lookup extends the base result with the layout masters of every sub-slide,
 * so the list can repeat a master; the base constructor keeps each master only once.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.DataModel.Clipboard
{
	[Serializable]
	public sealed class SlideClipboardData : SlideBaseClipboardData<ISlide>, ISlideClipboardData
	{
		public static readonly DataFormats.Format DataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(SlideClipboardData));
		

		public SlideClipboardData(IProject project, IEnumerable<ISlide> slides, bool createNewVariables, bool isDuplicateOperation)
			: base(project, slides, createNewVariables, isDuplicateOperation)
		{
		}

		public override IDataObject GetDataObject()
		{
			var dataObject = base.GetDataObject();
			dataObject.SetData(DataFormat.Name, false, this);
			return dataObject;
		}

		protected override IList<IMasterSlide> GetMasterSlides(ISlide slide)
		{
			//get master slides
			var masterSlides = base.GetMasterSlides(slide);
			// Sub-slide layouts are resolved against the parent slide's project.
			foreach (var subSlide in slide.SubSlides)
			{
				var layout = subSlide.GetLayoutCore(slide.Project);
				if (layout != null)
					masterSlides.Add(layout.MasterSlide);
			}
			return masterSlides;
		}
	}
}
