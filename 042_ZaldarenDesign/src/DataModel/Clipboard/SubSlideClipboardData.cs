/*
 * Sub-slide clipboard payload that leaves all gathering to the base and only adds itself to the
 * data object under its own version-specific format. Master lookup uses the base rule of one
 * layout master per sub-slide.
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
	public sealed class SubSlideClipboardData : SlideBaseClipboardData<ISubSlide>
	{
		public static readonly DataFormats.Format DataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(SubSlideClipboardData));

		public SubSlideClipboardData(IProject project, IEnumerable<ISubSlide> subSlides, bool createNewVariables, bool isDuplicateOperation)
			: base(project, subSlides, createNewVariables, isDuplicateOperation)
		{
		}

		public override IDataObject GetDataObject()
		{
			var dataObject = base.GetDataObject();
			// Stored with autoConvert false, so readers retrieve it by this exact format name.
			dataObject.SetData(DataFormat.Name, false, this);
			return dataObject;
		}
	}
}
