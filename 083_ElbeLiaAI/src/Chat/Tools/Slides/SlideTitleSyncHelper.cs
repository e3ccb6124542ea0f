/*
 * Decides when a slide's name should move into its title placeholder, and performs that move. A
 * title counts as empty when it is blank or equals the default placeholder text, and syncing
 * applies only where the layout shows a title. The query methods serve two triggers: a rename
 * without a layout change, and a layout about to be applied. TrySyncTitleWithName repeats its own
 * checks before writing anything.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Timeline.Model;

namespace ElbeLia.AI.Chat.Tools.Slides;

/// <summary>
/// Helpers for slide name → title field synchronization.
/// </summary>
internal static class SlideTitleSyncHelper
{
    /// <summary>
    /// Returns false for a null slide, or when the layout is not an ILayout with ShowTitle set.
    /// </summary>
    public static bool HasEmptyTitlePlaceholder(ISlide slide)
    {
        if (slide?.Layout is not ILayout { ShowTitle: true })
        {
            return false;
        }

        return IsTitleEmpty(slide);
    }

    /// <summary>
    /// Tests the layout passed in rather than the slide's current one, so it can be asked about a
    /// layout that is being applied. A slide with no name has nothing to sync.
    /// </summary>
    public static bool CanSyncTitleAfterApplyingLayout(ISlide slide, IBaseLayout layout)
    {
        if (slide is null || slide.NameIsEmpty)
        {
            return false;
        }

        if (layout is not ILayout { ShowTitle: true })
        {
            return false;
        }

        return IsTitleEmpty(slide);
    }

    /// <summary>
    /// The new name is trimmed before a culture-sensitive comparison, so "Intro " compared with
    /// "Intro" counts as unchanged and the method returns false.
    /// </summary>
    public static bool ShouldAskToSyncTitle(ISlide slide, string newName, bool hasLayoutChange)
    {
        if (hasLayoutChange || slide is null)
        {
            return false;
        }

        bool nameChanged = !string.Equals(
            slide.Name,
            newName?.Trim(),
            StringComparison.CurrentCulture);

        return nameChanged && HasEmptyTitlePlaceholder(slide);
    }

    /// <summary>
    /// Copies the slide name into the title placeholder and clears the name.
    /// </summary>
    public static bool TrySyncTitleWithName(ISlide slide)
    {
        if (slide is null || slide.NameIsEmpty || !HasEmptyTitlePlaceholder(slide))
        {
            return false;
        }

        string syncedTitle = slide.Name;
        IShape? titleShape = slide.GetShape(PlaceholderType.Title);
        ITextBox titleTextBox;

        // The replacement text box takes over the placeholder's index, placeholder link,
        // appearance and parent. The placeholder is then detached by clearing its Owner.
        if (titleShape is IPlaceholder titlePlaceholder)
        {
            // Layout apply may leave a matching placeholder; convert it so SetText on the
            // title placeholder does not incorrectly reset the slide name.
            titleTextBox = ShapeFactory.CreateShape<ITextBox>(slide);
            titleTextBox.Index = titlePlaceholder.Index;
            titleTextBox.SetPlaceholder(titlePlaceholder);
            titleTextBox.Appearance.CopyFrom(titlePlaceholder.Appearance);
            titleTextBox.Parent = titlePlaceholder.Parent;

            titlePlaceholder.Owner = null;
        }
        else if (titleShape is ITextBox existingTextBox)
        {
            titleTextBox = existingTextBox;
        }
        else
        {
            return false;
        }

        // The order matters: the title text is written first, from the name saved earlier, and
        // only then is the name cleared and the change announced.
        titleTextBox.Text = syncedTitle;
        slide.SetName(string.Empty);
        slide.NotifyNameChanged();

        return true;
    }

    private static bool IsTitleEmpty(ISlide slide)
    {
        if (string.IsNullOrWhiteSpace(slide.Title))
        {
            return true;
        }

        // A title that still shows the layout's default title text counts as empty, so it can be
        // replaced.
        string defaultTitle = slide.GetDefaultPlaceholderText(PlaceholderType.Title);
        return string.Equals(slide.Title, defaultTitle, StringComparison.CurrentCulture);
    }
}
