/*
 * Declares the team slides preview, which shows a description, slide count and dimensions, the
 * author, the update time as text, and a folder link.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamSlidesItemPreview : IPreview
{
    string Description { get; }

    string SlideCountAndDimensions { get; }

    string AuthorName { get; }

    string UpdatedOn { get; }

    ILinkLabel LinkLabelFolder { get; }
}
