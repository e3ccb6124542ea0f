/*
 * Fills the preview pane's text fields from the current selection. UpdateCore resolves the first
 * selected id both as a slide and as a template through the injected factories. A slide match
 * shows the slide name or a selected-count message, plus the template's size, author and publish
 * date. Otherwise a template match shows the template's name, description, slide count with size,
 * author and date. An empty selection clears every field.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using System;
using System.Drawing;
using System.Linq;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.ViewModel;

internal sealed class TeamSlidesItemPreview : Preview<string>, ITeamSlidesItemPreview
{
	private readonly Func<string, ITeamTemplate> teamTemplateFactory;
	private readonly Func<string, ITeamSlide> teamSlideFactory;

	public string Description { get; private set; }
	public string SlideCountAndDimensions { get; private set; }
	public string AuthorName { get; private set; }
	public string UpdatedOn { get; private set; }

	public ILinkLabel LinkLabelFolder { get; }

	public TeamSlidesItemPreview(IPreviewImage previewImage
		,IAcceptButton acceptButton
		,ISelection<string> selection
		,IUrlHandler urlHandler
		,IInProductContent inProductContent
		,ILinkLabel linkLabelFolder
		,Func<string, ITeamTemplate> teamTemplateFactory
		,Func<string, ITeamSlide> teamSlideFactory)
		: base(previewImage, acceptButton, selection, urlHandler, inProductContent)
	{
		this.LinkLabelFolder = linkLabelFolder;
		this.teamTemplateFactory = teamTemplateFactory;
		this.teamSlideFactory = teamSlideFactory;
	}

	protected override void UpdateCore()
	{
		var selection = this.Selection.Current.ToList();
		if (selection.Any() == false)
		{
			this.SetText(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
			return;
		}

		// Both factories receive the same first id. The slide branch still reads the template, so
		// for a slide id the template factory must return that slide's template.
		ITeamSlide slide = this.teamSlideFactory(selection.First());
		ITeamTemplate template = this.teamTemplateFactory(selection.First());
		if (slide is not null)
		{
			// One selected id shows the slide's name; three selected ids show XSlidesSelected
			// formatted with 3. The description is left empty for slides.
			this.SetText(pluralize(selection.Count, string.Empty, slide.Name, String.Format(Resources.XSlidesSelected, selection.Count))
				,string.Empty
				,GetFormattedSize(template.Size)
				,template.AuthorName
				,getUpdatedOn(template.PublishedAt));
			return;
		}
		// The type test is false for null, so when the id resolves to neither a slide nor a
		// template no field is changed.
		if (template is ITeamTemplate)
		{
			this.SetText(template.Name
				,template.Description
				,getSlideCountAndDimensionsText(template.Slides.Count(), template.Size)
				,template.AuthorName
				,getUpdatedOn(template.PublishedAt));
			return;
		}
	}

	private void SetText(string displayName
		,string description
		,string slideCountAndDimensions
		,string authorName
		,string updatedOn)
	{
		this.DisplayName = displayName;
		this.Description = description;
		this.SlideCountAndDimensions = slideCountAndDimensions;
		// A null or empty author gives an empty string instead of a formatted "from" line.
		this.AuthorName = String.IsNullOrEmpty(authorName) ? string.Empty : String.Format(Resources.FromX, authorName);
		this.UpdatedOn = updatedOn;
	}

	private static string getSlideCountAndDimensionsText(int count
		,Size size)
	{
		string formattedSize = GetFormattedSize(size);
		// Zero slides gives an empty string and one slide uses the singular resource. Five slides
		// at 1920×1080 format XSlidesX with 5 and "1920×1080".
		return pluralize(count
			,string.Empty
			,String.Format(Resources.OneSlideX, formattedSize)
			,String.Format(Resources.XSlidesX, count, formattedSize));
	}

	private static string GetFormattedSize(Size size)
	{
		// Size.Empty (0×0) yields no dimension text.
		if (size != Size.Empty)
		{
			return String.Format($"{size.Width}×{size.Height}");
		}
		return String.Empty;
	}

	private static string getUpdatedOn(DateTimeOffset publishedAtOffset)
	{
		// The publish time is converted to local time and shown in the current culture's long date
		// pattern "D".
		return String.Format(Resources.UpdatedOnX, publishedAtOffset.LocalDateTime.ToString("D"));
	}

	private static string pluralize(int count, string empty, string single, string many)
	{
		switch (count)
		{
			case 0:
				return empty;
			case 1:
				return single;
			default:
				return many;
		}
	}
}
