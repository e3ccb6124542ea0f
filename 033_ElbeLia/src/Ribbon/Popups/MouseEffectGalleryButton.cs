/*
 * Gallery button that previews a mouse effect. It draws the current cursor image over a white
 * framed square, with the effect drawn at the cursor's hotspot. The cursor image is cached as a
 * bitmap copy, rebuilt when the cursor id changes and disposed with the button. Selecting the
 * button notifies the popup's gallery events before the base selection runs.
 */
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;

namespace ElbeLia.Ribbon.Popups;

public sealed class MouseEffectGalleryButton : RibbonGalleryButton<MouseEffectData>
{
  private readonly IGalleryEvents<MouseEffectGalleryButton> popup;
  private Image icon;
  private Guid lastCursorId = Guid.Empty;

  public MouseEffectGalleryButton(IGalleryEvents<MouseEffectGalleryButton> popup, ICommand command, MouseEffectData item)
    : base(command, item)
  {
    this.popup = popup;
    InitializeComponent();
  }

  private void InitializeComponent()
  {
    ShowText = false;
  }

  protected override Size MeasureCore(RenderingContext context)
  {
    return new Size(48, 48);
  }

  protected override Size MeasureContent()
  {
    // Content size is 56 minus padding. For example, a padding of 4 on each side gives 48 by 48.
    return new Size(56 - Padding.Horizontal, 56 - Padding.Vertical);
  }

  protected override bool OnSelected(ActivateEventArgs e)
  {
    // The popup may be null, so the notification is skipped in that case.
    popup?.NotifyItemSelected(this);
    return base.OnSelected(e);
  }

  protected override void DrawBackground(RenderingContext context)
  {
    // The custom highlight is drawn only when the button sits in a RibbonGallery; other parents
    // get the base background.
    if (ParentItem is RibbonGallery)
    {
      GetHighlightInformation(out double shadow, out double transparency);

      DrawHighlight(context, Bounds, shadow, transparency);

      if (Current)
      {
        DrawCurrentHighlight(context);
      }
    }
    else
    {
      base.DrawBackground(context);
    }
  }

  /// <summary>
  /// Looked up again on every read. It is null when the context has no cursor shape; otherwise the
  /// shape's CursorID is resolved in the current project's cursor context.
  /// </summary>
  private ICursorImageInfo Cursor
  {
    get
    {
      IMouseCursorShape shape = ElbeLia.Design.UI.Ribbon.exFormatterContext.Cursor;
      if (shape is null)
      {
        return null;
      }

      return StoryFile.CurrentProject.CursorContext.GetCursor(shape.CursorID);
    }
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && icon is not null)
    {
      icon.Dispose();
      icon = null;
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// The icon is rebuilt when none is cached or the cursor id differs from lastCursorId. If the
  /// cursor yields no image, icon stays null, but lastCursorId is still updated, so no new attempt
  /// is made until the cursor changes.
  /// </summary>
  private Image Icon
  {
    get
    {
      if (Cursor is not null)
      {
        if (icon is null || Cursor.Id != lastCursorId)
        {
          if (icon is not null)
          {
            icon.Dispose();
            icon = null;
          }

          // The image is copied into a new Bitmap while SyncRoot is held, and the icon info is
          // disposed afterwards; only the copy is kept.
          lock (Cursor.SyncRoot)
          {
            using (var info = Cursor.GetIcon())
            {
              var image = info?.Image;
              if (image is not null)
              {
                icon = new Bitmap(image);
              }
            }
          }
          lastCursorId = Cursor.Id;
        }
      }

      return icon;
    }
  }

  protected override void DrawContent(RenderingContext context, DrawState state)
  {
    if (Icon is not null)
    {
      Rectangle bounds = Bounds;
      var width = Icon.Width;
      var height = Icon.Height;

      // Centers the icon and shifts it 2 down. For example, a 56-wide bounds with a 32-wide icon
      // gives an x offset of 12.
      bounds.Offset((bounds.Width - width) / 2, (bounds.Height - height) / 2 + 2);
      bounds.Width = width;
      bounds.Height = height;

      // A fixed 44 by 44 square centered in Bounds serves as the backdrop.
      Rectangle outer = Bounds;
      int outerWidth = 44;
      int outerHeight = 44;

      outer.Offset((int)((outer.Width - outerWidth) / 2f), (int)((outer.Height - outerHeight) / 2f));
      outer.Width = outerWidth;
      outer.Height = outerHeight;

      context.Graphics.FillRectangle(Brushes.White, outer);

      // Shrinks the size by one because GDI+ DrawRectangle covers width plus one pixels; this
      // keeps the outline on the filled area.
      outer.Width -= 1;
      outer.Height -= 1;
      context.Graphics.DrawRectangle(Pens.Black, outer);

      Point location = bounds.Location;

      // The effect is centered on the pointer's hotspot, measured from the icon's top-left corner.
      if(Cursor is not null)
      {
        location.Offset(Cursor.Hotspot);
      }

      MouseCursorShapeLayer.DrawMouseEffect(context.Graphics, location, Item.Effect, 1);

      // The icon is drawn after the effect, so it sits on top of it.
      context.Renderer.DrawImage(context, bounds, Icon, state);
    }
    else
    {
      base.DrawContent(context, state);
    }
  }
}
