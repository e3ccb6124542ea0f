/*
 * Drives a ribbon color button for the media accent color of a 360-degree media marker. When the
 * marker's button is selected, the same control reads and sets the panel button color instead, and
 * its tooltip changes to match. The color returned is empty while the marker does not use a custom
 * media accent color. Three nested commands share the enable rule: a more-colors picker, an
 * eyedropper, and a toggle that switches the custom color on or off. The last-used color is kept
 * on FormatterContext, and its change event is what redraws the button.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

internal sealed class RibbonThreeSixtyDegreeMediaMarkerMediaAccentColorCommand : RibbonThreeSixtyDegreeMediaMarkerAccentColorCommand
{
    /// <summary>
    /// Enabled for a selected video, image or marker button; the nested color commands share
    /// this rule.
    /// </summary>
    private static bool IsCommandEnabled =>
       CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsVideoSelected) ||
       CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsImageSelected) ||
       CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsButtonSelected);

    /// <summary>
    /// Forwards subscriptions to the FormatterContext event, so the button is invalidated whenever
    /// the last-used marker media accent color changes.
    /// </summary>
    protected override event EventHandler InvalidateButtonEvent
    {
        add => FormatterContext.LastThreeSixtyDegreeMediaMarkerMediaAccentColorChanged += value;
        remove => FormatterContext.LastThreeSixtyDegreeMediaMarkerMediaAccentColorChanged -= value;
    }

    public override string ToolTipTitle
    {
        get
        {
            // With the marker's button selected, the same button sets the panel button color, so it
            // gets a different tooltip.
            if (CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsButtonSelected))
            {
                return Properties.Resources.ThreeSixtyDegreeMediaButtonAccentColorTooltip;
            }
            return Properties.Resources.MediaAccentToolTip;
        }
    }

    protected override string ColorContextName => nameof(FormatterContext.ThreeSixtyDegreeMediaMarkerMediaAccentColor);

    protected override BaseCommand[] AdditionalCommands =>
       [
            Command.GetCommand<MoreColorsCommand>(),
            Command.GetCommand<EyeDropperColorCommand>(),
            Command.GetCommand<MarkerMediaPlayerAccentColorCommand>(),
        ];

    protected override ThemeColor CurrentAccentColor
    {
        get
        {
            if (CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsButtonSelected))
            {
                return FormatterContext.ThreeSixtyDegreeMediaMarkerPanelButtonColor;
            }

            if (FormatterContext.ThreeSixtyDegreeMediaMarker.UseCustomMediaAccentColor is false)
            {
                return ThemeColor.Empty;
            }
            return FormatterContext.ThreeSixtyDegreeMediaMarkerMediaAccentColor;
        }
    }

    protected override ThemeColor LastAccentColor
    {
        get => FormatterContext.LastThreeSixtyDegreeMediaMarkerMediaAccentColor;
        set => FormatterContext.LastThreeSixtyDegreeMediaMarkerMediaAccentColor = value;
    }

    protected override async Task ChangeAccentColorAsync(ThemeColor color)
    {
        // Passing true turns the custom media accent color on at the same time as it applies the
        // new color.
        await Editor.ChangeMediaAccentColorAsync(true, color);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The button is kept visible; only its enabled state follows the selection rule.
        Visible = true;
        Enabled = IsCommandEnabled;
    }

    private sealed class EyeDropperColorCommand : EyeDropperThreeSixtyDegreeMediaAccentColorCommand
    {
        /// <summary>
        /// Writes to the same FormatterContext value that LastAccentColor reads, which in turn
        /// raises the event the button listens to.
        /// </summary>
        protected override void UpdateLastAccentColor(Color color) =>
            FormatterContext.LastThreeSixtyDegreeMediaMarkerMediaAccentColor = color;

        protected override async Task ChangeColorAsync(Color color)
        {
            await SlideView.ThreeSixtyDegreeMediaEditor.ChangeMediaAccentColorAsync(true, Color);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Hidden as a ribbon item of its own, while its enabled state still follows the shared
            // rule.
            Visible = false;
            Enabled = IsCommandEnabled;
        }
    }

    private sealed class MoreColorsCommand : MoreThreeSixtyDegreeMediaAccentColorsCommand
    {
        protected override void UpdateLastAccentColor(Color color) =>
            FormatterContext.LastThreeSixtyDegreeMediaMarkerMediaAccentColor = Color;

        protected override async Task ChangeColorAsync(Color color)
        {
            await Editor.ChangeMediaAccentColorAsync(true, Color);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Visible = false;
            Enabled = IsCommandEnabled;
        }
    }

    private sealed class MarkerMediaPlayerAccentColorCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
    {
        public override string Text => Properties.Resources.MediaAccentColorPlayerToggle;

        public override string ToolTipTitle => Properties.Resources.MediaAccentColorPlayerToggleTooltip;

        protected override async Task OnExecuteAsync(params object[] values)
        {
            // Flips the custom-color flag: false becomes true, and true becomes false.
            var useCustomMediaAccentColor = FormatterContext.ThreeSixtyDegreeMediaMarker.UseCustomMediaAccentColor is false;
            var mediaAccentColor = FormatterContext.ThreeSixtyDegreeMediaMarker.MediaAccentColor;
            // When custom color is switched on and no media color is stored yet, the marker's
            // accent color is used instead, so the switch always starts from a visible color.
            if (useCustomMediaAccentColor is true && mediaAccentColor.IsEmpty)
            {
                mediaAccentColor = FormatterContext.ThreeSixtyDegreeMediaMarker.AccentColor;
            }

            await Editor.ChangeMediaAccentColorAsync(useCustomMediaAccentColor, mediaAccentColor);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Offered only when the marker's button is not selected, which matches how CurrentAccentColor
            // switches to the panel button color.
            Visible = CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsButtonSelected) is false;
            Enabled = IsCommandEnabled;
            // Checked while no custom color is in use; with no marker, the comparison with true is
            // still true, so the toggle shows as checked.
            Checked = FormatterContext.ThreeSixtyDegreeMediaMarker?.UseCustomMediaAccentColor != true;
        }
    }
}
