using System.Collections.Generic;
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups.Context;

/// <summary>
/// The stage's context menu, built afresh each time it opens from what is selected: the clipboard
/// entries, then the shape entries (and the picture entries for a picture that can be changed)
/// while shapes are selected, else the slide entries. The program's stage menu adds its own
/// entries to each group.
/// </summary>
[ToolboxItem(false)]
public class StageContextPopup : RibbonMenuContextPopup
{
    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        Menu.Items.Clear();
        AddClipboardItems();
        if (FormatterContext.Shapes.Count > 0)
        {
            foreach (var item in GetShapeMenuItems())
            {
                Menu.Items.Add(item);
            }

            if (ChangeablePictureContext.ChangeablePicture is { } picture)
            {
                AddEditMenuItems(picture, "Picture");
            }
        }
        else
        {
            AddSlideItems();
        }

        base.OnBeforePopup(e);
    }

    /// <summary>Cut, copy, paste and delete.</summary>
    protected virtual void AddClipboardItems()
    {
        AddItem(Command.GetCommand<CutCommand>(), "Clipboard");
        AddItem(Command.GetCommand<CopyCommand>(), "Clipboard");
        AddItem(Command.GetCommand<PasteCommand>(), "Clipboard");
        AddItem(Command.GetCommand<DeleteCommand>(), "Clipboard");
    }

    /// <summary>The entries for the selected shapes: change the shape, save it as a picture.</summary>
    protected virtual IEnumerable<RibbonMenuItem> GetShapeMenuItems()
    {
        yield return new RibbonMenuItem(Command.GetCommand("ChangeShapeContextMenu"), "Shape", false);
        yield return new RibbonMenuItem(Command.GetCommand<SaveAsPictureCommand>(), "Shape", false);
    }

    /// <summary>The entries for a selected picture: change it, when it can be changed.</summary>
    protected virtual void AddEditMenuItems(IChangePicture changeablePicture, string menuGroup)
    {
        if (changeablePicture.CanChange)
        {
            AddItem(Command.GetCommand("ChangePictureContextMenu"), menuGroup);
        }
    }

    /// <summary>The entries for the slide: its background, the grid and the guides.</summary>
    protected virtual void AddSlideItems()
    {
        AddItem(Command.GetCommand<FormatBackgroundCommand>(), "Slide");
        AddItem(Command.GetCommand<HideBackgroundGraphicsCommand>(), "Slide");
        AddItem(Command.GetCommand<GridSettingsCommand>(), "Slide");
    }
}
