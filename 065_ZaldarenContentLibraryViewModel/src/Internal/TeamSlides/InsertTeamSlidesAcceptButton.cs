/*
 * Accept button for inserting team slides. It is enabled only when the selection is non-empty, not
 * locked, and holds no id whose template is archived. Its label states how many slides will be
 * inserted. Update recomputes both values and raises NotifyUpdated only when one of them actually
 * changed. The constructor calls Update once so the button starts in the right state.
 */
using System;
using System.Globalization;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class InsertTeamSlidesAcceptButton : MultiSelectAcceptButton<string>
{
	private readonly ITeamSlidesManifest teamSlidesManifest;

	public InsertTeamSlidesAcceptButton(IExecuter executer, IMetroColorTable colorTable, ISelection<string> selection, ITeamSlidesManifest teamSlidesManifest)
		: base(executer, colorTable, selection)
	{
		this.teamSlidesManifest = teamSlidesManifest;

		// teamSlidesManifest is assigned first because Update reads it through the archive check
		// and the slide count.
		Update();
	}

	protected override void Update()
	{
		var oldEnabled = Enabled;

		Enabled = !selection.IsEmpty &&
		          !selection.IsLocked &&
		          !selection.Current.Any(id => teamSlidesManifest.GetTemplate(id).Archived);

		var oldDisplayText = DisplayText;

		var slideCount = GetSelectedSlideCount();
		// A count of 0 or 1 shows the single-slide label; a count of 3 formats InsertXSlides with
		// 3 in the current UI culture.
		DisplayText = slideCount <= 1
			? Resources.Properties.Resources.InsertSlide
			: string.Format(CultureInfo.CurrentUICulture, Resources.Properties.Resources.InsertXSlides, slideCount);

		// Text is compared ordinally, so listeners are notified only on a real change of state or
		// wording.
		var isDifferent = oldEnabled != Enabled ||
		                  !string.Equals(oldDisplayText, DisplayText, StringComparison.Ordinal);

		if (isDifferent)
		{
			NotifyUpdated();
		}
	}

	private int GetSelectedSlideCount()
	{
		// The selection may hold ids of two or more templates. When one
		// template is selected, all its slides count: 1 selected project with 5 slides gives 5.
		// Otherwise each selected id counts as one slide.
		var selectedTemplates = teamSlidesManifest.Templates.Where(template => selection.Current.Contains(template.Id)).Take(2).ToArray();
		// Take(2) stops the scan after a second match; two matches mean several templates, which
		// falls back to counting ids.
		var selectedTemplate = selectedTemplates.Length == 1 ? selectedTemplates[0] : null;

		return selectedTemplate == null
			? selection.Current.Count()
			: selectedTemplate.Slides.Count();
	}
}
