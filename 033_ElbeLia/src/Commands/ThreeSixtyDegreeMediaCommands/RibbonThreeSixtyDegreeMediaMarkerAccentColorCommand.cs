using System;
using System.Drawing;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

/// <summary>
/// Split button of the 360° editor that colours the selected marker's accent: the button applies
/// the last colour picked, its popup offers the theme colours and the commands of
/// <see cref="AdditionalCommands"/> (more colours, the eye dropper). Derived commands colour
/// another part of the marker through the overridable members.
/// </summary>
internal class RibbonThreeSixtyDegreeMediaMarkerAccentColorCommand : ThreeSixtyDegreeMediaEditorAsyncCommand, IRibbonPopupCommand, IRibbonWidgetCommand
{
    private RibbonCustomButton button;
    private AccentColorRibbonPopup popup;

    protected RibbonThreeSixtyDegreeMediaMarkerAccentColorCommand()
    {
        Events |= ProjectEvent.ShapeSelectionChanged;
    }

    public override string Text => Properties.Resources.AccentNewLine;

    public override string ToolTipTitle => Properties.Resources.AccentToolTip;

    /// <summary>Raised when <see cref="LastAccentColor"/> changes, so the button's swatch is redrawn.</summary>
    protected virtual event EventHandler InvalidateButtonEvent
    {
        add => FormatterContext.LastThreeSixtyDegreeMediaMarkerAccentColorChanged += value;
        remove => FormatterContext.LastThreeSixtyDegreeMediaMarkerAccentColorChanged -= value;
    }

    /// <summary>The colour context of the popup's picks.</summary>
    protected virtual string ColorContextName => nameof(FormatterContext.ThreeSixtyDegreeMediaMarkerAccentColor);

    /// <summary>The commands listed under the popup's colours.</summary>
    protected virtual BaseCommand[] AdditionalCommands =>
    [
        Command.GetCommand<MoreColorsCommand>(),
        Command.GetCommand<EyeDropperColorCommand>(),
    ];

    /// <summary>The colour of the selection, which the popup opens on.</summary>
    protected virtual ThemeColor CurrentAccentColor => FormatterContext.ThreeSixtyDegreeMediaMarkerAccentColor;

    /// <summary>The colour last picked, which the button applies and its swatch shows.</summary>
    protected virtual ThemeColor LastAccentColor
    {
        get => FormatterContext.LastThreeSixtyDegreeMediaMarkerAccentColor;
        set => FormatterContext.LastThreeSixtyDegreeMediaMarkerAccentColor = value;
    }

    protected virtual async Task ChangeAccentColorAsync(ThemeColor color)
    {
        await Editor.ChangeAccentColorAsync(color).ConfigureAwait(true);
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        await ChangeAccentColorAsync(LastAccentColor).ConfigureAwait(true);
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = CommandConditions.IsMarkerSelected;
    }

    public IRibbonPopup Popup
    {
        get
        {
            if (popup == null)
            {
                popup = new AccentColorRibbonPopup(this);
                foreach (var command in AdditionalCommands)
                {
                    popup.Menu.Items.Add(new RibbonMenuItem(command, "", false));
                }

                popup.ColorPicked += Popup_ColorPicked;
            }

            return popup;
        }
    }

    public RibbonButton Button
    {
        get
        {
            if (button == null)
            {
                button = new RibbonCustomButton { DropDownStyle = DropDownStyle.SplitButton, Command = this, Popup = Popup };
                button.Draw += Button_Draw;
                InvalidateButtonEvent += LastAccentColorChanged;
            }

            return button;
        }
    }

    public WidgetBase Widget => Button;

    private void Popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
    {
        if (e.ColorContext != ColorContextName)
        {
            return;
        }

        // The last colour is stored first, so the button's swatch and later clicks use it.
        LastAccentColor = e.Color;
        ChangeAccentColorAsync(e.Color).Forget();
    }

    private void Button_Draw(object sender, DrawEventArgs e)
    {
        if (e.State == DrawState.Disabled)
        {
            return;
        }

        Color itemColor = ProjectProvider.CurrentSlide != null
            ? LastAccentColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme)
            : Color.White;

        using Brush brush = new SolidBrush(itemColor.ToOpaqueColor());
        Rectangle r = e.Bounds;
        // A 4-pixel swatch along the bottom edge of the button.
        r.Offset(0, r.Height - 4);
        r.Height = 4;
        e.Context.Graphics.FillRectangle(brush, r);
    }

    private void LastAccentColorChanged(object sender, EventArgs e) => button?.InvalidateDrawing();

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposing)
        {
            return;
        }

        if (button != null)
        {
            InvalidateButtonEvent -= LastAccentColorChanged;
            button.Dispose();
            button = null;
        }

        popup?.Dispose();
        popup = null;
    }

    /// <summary>The theme colour popup, opening on the command's current colour.</summary>
    private sealed class AccentColorRibbonPopup(RibbonThreeSixtyDegreeMediaMarkerAccentColorCommand command)
        : ColorRibbonPopup(command.ColorContextName, true, false, false)
    {
        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            CurrentColor = command.CurrentAccentColor;
            base.OnBeforePopup(e);
        }
    }

    private sealed class EyeDropperColorCommand : EyeDropperThreeSixtyDegreeMediaAccentColorCommand
    {
        protected override void UpdateLastAccentColor(Color color) =>
            FormatterContext.LastThreeSixtyDegreeMediaMarkerAccentColor = color;

        protected override async Task ChangeColorAsync(Color color)
        {
            await Editor.ChangeAccentColorAsync(color).ConfigureAwait(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Reached only through the accent colour popup.
            Visible = false;
            Enabled = CommandConditions.IsMarkerSelected;
        }
    }

    private sealed class MoreColorsCommand : MoreThreeSixtyDegreeMediaAccentColorsCommand
    {
        protected override void UpdateLastAccentColor(Color color) =>
            FormatterContext.LastThreeSixtyDegreeMediaMarkerAccentColor = color;

        protected override async Task ChangeColorAsync(Color color)
        {
            await Editor.ChangeAccentColorAsync(color).ConfigureAwait(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Visible = false;
            Enabled = CommandConditions.IsMarkerSelected;
        }
    }
}
