/*
 * Duplicates a text style as a custom style with a cleaned, unique name and shows it in the style
 * dialog. It is added to the editing collection only if the user confirms. The undo group is
 * opened only after confirmation, so cancelling records nothing.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.TextStyles.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

public sealed class DuplicateTextStyleCommand : BaseCommand, ITextStylesMenuCommand
{
    /// <summary>
    /// Matches a parenthesised number at the very end of a name, such as "(2)" in "Title (2)".
    /// </summary>
    private static readonly Regex DuplicateNameRegex = new(@"\(\d+\)$", RegexOptions.Compiled);

    private string toolTip;

    public override string Text
    {
        get
        {
            return Design.Properties.Resources.DuplicateDotDotDot;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return toolTip;
        }
    }

    protected override void OnExecute(params object[] values)
    {
        ITextStyle textStyle = (ITextStyle)values[1];
        // Later edits and the type change go to the clone, not to textStyle.
        ITextStyle duplicate = ObjectCloner.Clone<ITextStyle>(textStyle);

        duplicate.Type = TextStyleType.Custom;

        ITextStyles textStyles = FormatterContext.EditingTextStyles;
        duplicate.DisplayName = textStyles.GetUniqueName(CleanDuplicateName(textStyle.DisplayName));
        if (TextStyleDialog.ShowTextStyleDialog(duplicate, textStyles, Design.Properties.Resources.DuplicateStyle, MainForm))
        {
            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Design.Properties.Resources.Duplicate))
            {
                undoGroup.Add(textStyles);
                textStyles.Add(duplicate);
            }

            Zaldaren.Instances.Analytics.Track("text-style-duplicated", new Dictionary<string, object> {
                {"text-styles-style-level", textStyle.Level.ToString() },
                {"text-styles-master-guid", ProjectProvider.CurrentSlide.MasterSlide.Guid.ToString() },
            });
        }
    }

    /// <summary>
    /// Strips a trailing "(n)" so that duplicating a duplicate does not stack suffixes. For "Title
    /// (2)" the match is at index 6, which leaves "Title ", and Trim makes that "Title". A name
    /// with no such suffix, like "Title (a)", is returned as is before GetUniqueName makes it
    /// unique.
    /// </summary>
    private string CleanDuplicateName(string name)
    {
        Match match = DuplicateNameRegex.Match(name);
        if (!match.Success)
        {
            return name;
        }

        return name.Substring(0, match.Index).Trim();
    }

    protected override void OnUpdate()
    {

    }

    public void Update(ITextStyle textStyle, bool consistentSelection)
    {
        Visible = !textStyle.IsHyperlinkStyle;
        toolTip = string.Format(Design.Properties.Resources.DuplicateTextStyleToolTip, textStyle.DisplayName);
    }
}
