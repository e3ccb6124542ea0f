/*
 * Orders folders for display: nulls first, then by the numeric value of FolderType. Only two
 * user-created folders are ordered by their text, using a current-culture StringSort comparison.
 */
using System.Globalization;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class TeamSlidesComparer : IComparer<ITeamFolderRadioButton>, IComparer<string?>
{
    public int Compare(ITeamFolderRadioButton? x, ITeamFolderRadioButton? y)
    {
        if (x == null)
        {
            return -1;
        }

        if (y == null)
        {
            return 1;
        }

        // Two folders of the same built-in type compare equal.
        return x.FolderType != TeamFolderType.UserCreated || y.FolderType != TeamFolderType.UserCreated ?
            (int)x.FolderType - (int)y.FolderType :
            Compare(x.Text, y.Text);
    }

    public int Compare(string? x, string? y) => string.Compare(x, y, CultureInfo.CurrentCulture, CompareOptions.StringSort);
}
