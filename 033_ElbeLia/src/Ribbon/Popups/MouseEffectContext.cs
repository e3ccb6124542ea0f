/*
 * Gallery context for mouse effects: it reports the selected effect from the current cursor shape
 * and fills the gallery with one button for each of four effects, all sharing the SetMouseEffect
 * command.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using System;

namespace ElbeLia.Ribbon.Popups;

public sealed class MouseEffectContext : IGalleryContext<MouseEffectGalleryButton>
{
  /// <summary>
  /// Maps the shape's MouseEffect to an id through CursorLookup, and yields Guid.Empty when no
  /// cursor shape is current.
  /// </summary>
  public Guid SelectedItemId
  {
    get
    {
      IMouseCursorShape shape = exFormatterContext.Cursor;
      if(shape is not null)
      {
        return CursorLookup.GetEffectId(shape.MouseEffect);
      }
      return Guid.Empty;
    }
  }

  public bool CreateItems(IGallery<MouseEffectGalleryButton> gallery, GalleryLoadReason reason, bool isEmpty)
  {
    // Clearing first makes each load rebuild the same four buttons instead of appending to earlier
    // ones. The method returns true in every case.
    gallery.ClearItems();

    gallery.AddItem(new MouseEffectGalleryButton(gallery, Command.GetCommand("SetMouseEffect"), new MouseEffectData(MouseEffect.None)));
    gallery.AddItem(new MouseEffectGalleryButton(gallery, Command.GetCommand("SetMouseEffect"), new MouseEffectData(MouseEffect.Effect1)));
    gallery.AddItem(new MouseEffectGalleryButton(gallery, Command.GetCommand("SetMouseEffect"), new MouseEffectData(MouseEffect.Effect2)));
    gallery.AddItem(new MouseEffectGalleryButton(gallery, Command.GetCommand("SetMouseEffect"), new MouseEffectData(MouseEffect.Effect3)));

    return true;
  }
}
