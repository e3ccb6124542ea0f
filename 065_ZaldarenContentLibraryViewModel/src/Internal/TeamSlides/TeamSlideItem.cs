/*
 * A list item for a single slide: Id is the slide's id, while TemplateId and the base class's
 * archive check come from the owning template. The display text is the slide name with line breaks
 * stripped.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using global::System.Collections.Generic;
using global::System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

internal sealed class TeamSlideItem : TeamSlidesItem, ITeamSlideItem
{
	/// <summary>
	/// Selection in the base class is keyed on this slide id, not on the template id.
	/// </summary>
	public override string Id
	{
		get { return this.teamSlide.Id; }
	}

	public string TemplateId
	{
		get { return this.teamTemplate.Id; }
	}

	private readonly ITeamTemplate teamTemplate;
	private readonly ITeamSlide teamSlide;

	public TeamSlideItem(IExecuter executer
		,IBitmapPrimitiveProvider bitmapPrimitiveProvider
		,ISelection<string> selection
		,ITeamTemplate teamTemplate
		,ITeamSlide teamSlide)
		: base(executer, bitmapPrimitiveProvider, selection, teamTemplate)
	{
		this.teamTemplate = teamTemplate;
		this.teamSlide = teamSlide;
	}

	protected override string GetDisplayText()
	{
		return CommonUtils.StripLineBreaks(this.teamSlide.Name);
	}
}
