/*
 * Runs a scrollable settings tab for the unified player, covering the dark, light or custom colour
 * scheme, its background, page background, accent and two focus-ring colours, the interface font
 * and navigation buttons, and the caption styling. LoadData fills the controls once per load
 * cycle, guarded by DataLoaded, and SaveData writes them back. Most control events also save their
 * own value at once and start a preview refresh that is not awaited. Scheme colours come from the
 * saved per-theme custom colours, or else from a freshly generated unified scheme, so the theme
 * radios must be set before colours are loaded or saved.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Zaldaren.Design.Controls;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model.Player;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Svg;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Player;

namespace Zaldaren.Design.UI.PlayerProperties;

public class PlayerUnifiedColorAndEffectsTab : PlayerColorAndEffectsTabBase
{
    /// <summary>
    /// Hands the page-background picker to the base class, which reads it through this override.
    /// </summary>
    protected override MetroColorPickerButton PageBgColorPicker => colorPickerPageBackground;

    /// <summary>
    /// Tracks whether the controls below the page-background row sit in their lower position. It
    /// starts true to match the designer layout, where the row is shown, so the first call that
    /// hides the row moves everything up.
    /// </summary>
    private bool pageBackgroundRowVisible = true;
    /// <summary>
    /// Set only when the user picks an accent colour. SaveData writes the accent back only when
    /// this is set, then clears it; LoadData also clears it.
    /// </summary>
    private bool accentColorHasChanged;
    /// <summary>
    /// Same rule as the accent flag, applied to the primary focus-ring colour.
    /// </summary>
    private bool focusRectColorHasChanged;
    /// <summary>
    /// Same rule as the accent flag, applied to the secondary focus-ring colour.
    /// </summary>
    private bool secondaryFocusRectColorHasChanged;

    private IContainer components;
    private MetroLabel labelColorSchemes;
    private PictureBox pictureDark;
    private PictureBox pictureLight;
    private PictureBox pictureCustom;
    private MetroRadioButton radioDark;
    private MetroRadioButton radioLight;
    private MetroRadioButton radioCustom;
    private MetroLabel labelBackgroundColor;
    private MetroColorPickerButton colorPickerBackground;
    private MetroLabel labelAccentColor;
    private MetroColorPickerButton colorPickerAccent;
    private MetroLabel labelFocusRectColor;
    private MetroLearnMoreTooltip focusColorInfo;
    private MetroColorPickerButton colorPickerFocusRect;
    private MetroColorPickerButton colorPickerFocusRectSecondary;
    private MetroLabel labelExFont;
    private FontComboBox comboBoxFonts;
    private MetroNumericUpDown textSizeBox;
    private MetroLabel labelNavigation;
    private MetroComboBox comboNavigation;
    private LabelEx hSeparator;
    protected MetroLabel labelCaptionsHeader;
    private MetroLabel labelCaptionForeground;
    private MetroColorPickerButton colorPickerCaptionForeground;
    private MetroLabel labelCaptionBackground;
    private MetroColorPickerButton colorPickerCaptionBackground;
    protected MetroLabel labelExCaptionFont;
    protected FontComboBox comboBoxCaptionsFonts;
    private MetroNumericUpDown captionSizeBox;
    protected MetroLabel labelCaptionsPlacement;
    protected MetroComboBox comboBoxCaptionsPlacement;
    /// <summary>
    /// Recreated each time the window handle is created, because the wrapper is built from the
    /// handle value.
    /// </summary>
    private MetroScrollBarWrapper scrollBars;
    private MetroLabel labelPageBackgroundColor;
    private MetroColorPickerButton colorPickerPageBackground;
    private MetroComboBox comboBoxCaptionTextShadow;
    private MetroLabel labelCaptionTextShadow;

    /// <summary>
    /// Builds only the control layout; no images, pickers, handlers or player data are set up on
    /// this path.
    /// </summary>
    public PlayerUnifiedColorAndEffectsTab() => InitializeComponent();

    /// <summary>
    /// Order matters here: the controls are created, the thumbnails and pickers are prepared, and
    /// only then are the handlers attached. The initial settings therefore raise no save or preview
    /// work; the last step sizes the page-background row for the current player.
    /// </summary>
    public PlayerUnifiedColorAndEffectsTab(IPlayersFactory factory)
        : base(factory)
    {
        InitializeComponent();

        pictureDark.Image = Properties.Resources.UnifiedThemeDarkNew;
        pictureLight.Image = Properties.Resources.UnifiedThemeLightNew;

        // Draws the custom thumbnail from the default custom background so the picture is filled
        // before any player data is loaded.
        UpdateCustomThemePreviewImage(ThemeColor.FromColor(UnifiedColorSchemeBuilder.DefaultCustomColors.Background));
        radioCustom.AutoEllipsis = true;
        // Limits the custom radio to the thumbnail width; AutoEllipsis trims longer text and
        // AutoToolTip shows it in full.
        radioCustom.Width = pictureCustom.Width;
        radioCustom.AutoToolTip = true;

        SetupThemeColorPicker(colorPickerBackground);
        SetupThemeColorPicker(colorPickerPageBackground);
        SetupThemeColorPicker(colorPickerAccent);
        SetupThemeColorPicker(colorPickerFocusRect);
        SetupThemeColorPicker(colorPickerFocusRectSecondary);
        SetupThemeColorPicker(colorPickerCaptionForeground);
        SetupThemeColorPicker(colorPickerCaptionBackground);

        // Background is not important for dark theme (disable it, but keep its value)
        EnableBackgroundColorPicker();

        // Puts the info icon just right of the focus label's measured width, 2 px higher, which
        // overrides the designer position.
        focusColorInfo.Location = new Point(labelFocusRectColor.Location.X + labelFocusRectColor.Width, labelFocusRectColor.Location.Y - 2);

        // The light radio has no handler of its own; switching themes changes the checked state of
        // the dark or custom radio, and that raises RadioCheckedChanged.
        radioDark.CheckedChanged += RadioCheckedChanged;
        radioCustom.CheckedChanged += RadioCheckedChanged;

        colorPickerBackground.ThemeColorSelected += ColorPickerBackground_ThemeColorSelected;
        colorPickerPageBackground.ThemeColorSelected += ColorPickerPageBackground_ThemeColorSelected;
        colorPickerAccent.ThemeColorSelected += ColorPickerAccent_ThemeColorSelected;
        colorPickerFocusRect.ThemeColorSelected += ColorPickerFocusRect_ThemeColorSelected;
        colorPickerFocusRectSecondary.ThemeColorSelected += ColorPickerFocusRectSecondary_ThemeColorSelected;

        comboBoxFonts.SelectedIndexChanged += ComboBoxFonts_SelectedIndexChanged;
        textSizeBox.ValueChanged += TextSizeBox_ValueChanged;
        comboNavigation.SelectionChangeCommitted += ButtonStyleCombo_SelectionChangeCommitted;

        colorPickerCaptionForeground.ThemeColorSelected += OnClosedCaptionsColorsChanged;
        colorPickerCaptionBackground.ThemeColorSelected += OnClosedCaptionsColorsChanged;
        comboBoxCaptionsFonts.SelectedIndexChanged += ComboBoxCaptionsFonts_SelectedIndexChanged;
        captionSizeBox.ValueChanged += OnClosedCaptionsSizeChanged;
        comboBoxCaptionsPlacement.SelectionChangeCommitted += OnClosedCaptionsPlacementChanged;
        comboBoxCaptionTextShadow.SelectionChangeCommitted += OnClosedCaptionsTextShadowChanged;

        UpdatePageBackgroundColor(PlayerData.Browsersettings.ModernPlayerSize, PlayerData.Chromeless);
    }

    /// <summary>
    /// Shows the page-background row unless the player is 16:9 video with menus and controls shown.
    /// For example, Video169 with hideMenusAndControls false hides it, while any other size or a
    /// chromeless player shows it.
    /// </summary>
    public void UpdatePageBackgroundColor(PlayerSize playerSize, bool hideMenusAndControls)
    {
        bool isVisible = playerSize != PlayerSize.Video169 || hideMenusAndControls;
        // Controls are moved only when visibility flips, so repeated calls with the same inputs
        // never shift them twice. Each of the listed controls moves 36 px down when the row
        // appears and 36 px up when it disappears.
        if (isVisible != pageBackgroundRowVisible)
        {
            Size locationAdjust = new(0, isVisible ? 36 : -36);
            labelAccentColor.Location += locationAdjust;
            labelCaptionBackground.Location += locationAdjust;
            labelCaptionForeground.Location += locationAdjust;
            labelCaptionsHeader.Location += locationAdjust;
            labelCaptionsPlacement.Location += locationAdjust;
            labelCaptionTextShadow.Location += locationAdjust;
            labelExCaptionFont.Location += locationAdjust;
            labelExFont.Location += locationAdjust;
            labelFocusRectColor.Location += locationAdjust;
            labelNavigation.Location += locationAdjust;
            captionSizeBox.Location += locationAdjust;
            comboBoxCaptionTextShadow.Location += locationAdjust;
            colorPickerAccent.Location += locationAdjust;
            colorPickerCaptionForeground.Location += locationAdjust;
            colorPickerCaptionBackground.Location += locationAdjust;
            colorPickerFocusRect.Location += locationAdjust;
            colorPickerFocusRectSecondary.Location += locationAdjust;
            comboBoxCaptionsFonts.Location += locationAdjust;
            comboBoxCaptionsPlacement.Location += locationAdjust;
            comboBoxFonts.Location += locationAdjust;
            comboNavigation.Location += locationAdjust;
            focusColorInfo.Location += locationAdjust;
            hSeparator.Location += locationAdjust;
            textSizeBox.Location += locationAdjust;
            // Records the new layout state, which keeps the next flip moving the controls in the
            // opposite direction.
            pageBackgroundRowVisible = isVisible;
        }
        labelPageBackgroundColor.Enabled = isVisible;
        colorPickerPageBackground.Enabled = isVisible;
        labelPageBackgroundColor.Visible = isVisible;
        colorPickerPageBackground.Visible = isVisible;
        // Rechecks the background picker, since it also depends on PlayerData.Chromeless.
        EnableBackgroundColorPicker();
    }

    /// <summary>
    /// Renders the custom-theme thumbnail from an SVG template filled with the chosen background.
    /// The isDark flag switches the border and top-bar fills between two fixed greys, so the
    /// drawing stays visible on any background.
    /// </summary>
    private Image GenerateUnifiedCustomThemePreviewImage(Color background, bool isDark)
    {
        // All of the contrast tests pass with these values for the border
        // and background regardless of theme
        string borderColor = isDark ? "#B4B4B4" : "#7D7D7D";
        string topBarColor = isDark ? "#F4F4F4" : "#787878";

        Size size = pictureCustom.Size;

        // The preview is a static image, but the output image would be really poor quality if I just scaled up the 103x70 image
        // The SVG is drawn a little wider and taller than the picturebox so that the 1px border is actually visible in the 103x70 region
        // This has to be accounted for throughout, i.e. the final image dimensions is actually one pixel taller and wider than the picturebox size
        string svg = $$"""

                       <svg width='{{size.Width - 1}}' height='{{size.Height - 1}}' viewBox='0 0 103 70' fill='none' xmlns='http://www.w3.org/2000/svg'>
                           <rect width='102.937' height='70' fill='{{background.ToHtml()}}'/>
                           <path fill-rule='evenodd' clip-rule='evenodd' d='M20.3188 61.556C19.724 61.8792 19 61.4485 19 60.7716V49.2307C19 48.5537 19.724 48.1231 20.3188 48.4462L30.941 54.2167C31.5631 54.5547 31.5631 55.4476 30.941 55.7855L26.4301 58.2361L20.3188 61.556Z' fill='{{borderColor}}'/>
                           <path fill-rule='evenodd' clip-rule='evenodd' d='M45 55C45 54.1716 45.6716 53.5 46.5 53.5H103V56.5H46.5C45.6716 56.5 45 55.8284 45 55Z' fill='{{"#6C6C6C"}}'/>
                           <path fill-rule='evenodd' clip-rule='evenodd' d='M18 0H102.937V39H18V0Z' fill='{{topBarColor}}'/>
                           <rect x='0.345' y='0.345' width='102.31' height='69.31' stroke='#D8D8D8' stroke-width='0.69'/>
                       </svg>

                       """;

        using MemoryStream stream = new(Encoding.ASCII.GetBytes(svg));

        // The SVG text is read from an in-memory ASCII stream and rendered by the Svg library at
        // the full picture-box size; the stream is disposed when the method returns.
        return SvgDocument.Open<SvgDocument>(stream).ToBitmap(new SizeF{Height = size.Height, Width = size.Width});
    }

    /// <summary>
    /// Stores both caption colours in the current player. If a preview tab exists, it starts a
    /// caption refresh that the handler does not wait for.
    /// </summary>
    private void OnClosedCaptionsColorsChanged(object sender, EventArgs e)
    {
        SaveCaptionsColors();
        if (PreviewTab != null)
        {
            jtf.RunAsync(async () =>
            {
                await PreviewTab.SetCcOptionsAsync();
            }).Forget();
        }
    }

    private void OnClosedCaptionsSizeChanged(object sender, EventArgs e)
    {
        // Copies the box value straight into the player; it stays within the designer limits of 75
        // to 200 percent.
        Factory.CurrentPlayer.CaptionFontScalingPercentage = (int)captionSizeBox.Value;
        if (PreviewTab != null)
        {
            jtf.RunAsync(async () =>
            {
                await PreviewTab.SetCcOptionsAsync();
            }).Forget();
        }
    }

    /// <summary>
    /// Saves the placement chosen in the combo, then refreshes the captions in any open preview
    /// without awaiting it.
    /// </summary>
    private void OnClosedCaptionsPlacementChanged(object sender, EventArgs e)
    {
        SaveCaptionsPlacement();
        if (PreviewTab != null) jtf.RunAsync(async () =>
        {
            await PreviewTab.SetCcOptionsAsync();
        }).Forget();
    }

    /// <summary>
    /// Saves the chosen shadow style, then refreshes the captions in any open preview without
    /// awaiting it.
    /// </summary>
    private void OnClosedCaptionsTextShadowChanged(object sender, EventArgs e)
    {
        SaveCaptionsTextShadow();
        if (PreviewTab != null) jtf.RunAsync(async () =>
        {
            await PreviewTab.SetCcOptionsAsync();
        }).Forget();
    }

    /// <summary>
    /// Gives the picker the palette and colour scheme of the current project's default content
    /// master. This reads ProjectFile.Current, so a project must be open when the tab is
    /// constructed.
    /// </summary>
    private static void SetupThemeColorPicker(MetroColorPickerButton colorPicker)
    {
        colorPicker.ThemeColors = ProjectFile.Current.Project.DefaultTheme.DefaultContentMaster.ThemeColors;
        colorPicker.ColorScheme = ProjectFile.Current.Project.DefaultTheme.DefaultContentMaster.ColorScheme;
        colorPicker.Image = StockResources.GetImage(StockImages.Document_Definition_32x);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        // Disposes any wrapper tied to an earlier handle so that only one wrapper is ever
        // attached.
        scrollBars?.Dispose();
        scrollBars = new MetroScrollBarWrapper(Handle);
    }

    /// <summary>
    /// Prepares the tab for a different player before the base class handles the switch.
    /// </summary>
    public override void PlayerChanged()
    {
        // since we are about to harvest all the values, we need to set this so that we don't accidentally 
        // harvest values while this is happening.
        DataLoaded = false;

        // Redraws the custom thumbnail from the new player's custom background, or from the
        // default custom background when none is saved.
        UpdateCustomThemePreviewImage(PlayerData.CustomColors.Custom?.Background?.ToColor() ??
                                      UnifiedColorSchemeBuilder.DefaultCustomColors.Background);

        base.PlayerChanged();
    }

    /// <summary>
    /// The guarded block runs only while DataLoaded is false, so repeated calls after a load leave
    /// user edits untouched until something resets the flag.
    /// </summary>
    public override void LoadData()
    {
        base.LoadData();

        if (!DataLoaded)
        {
            AutoScroll = true;
            // Sets the back colour to white with an alpha of 1, so the tab is almost fully
            // transparent.
            BackColor = Color.FromArgb(1, Color.White);
            accentColorHasChanged = false;
            focusRectColorHasChanged = false;
            secondaryFocusRectColorHasChanged = false;

            // Must come before the colour loads, because they read the theme kind from the radios.
            // Checking a radio here raises RadioCheckedChanged, but its theme save returns early
            // and its preview update is skipped while DataLoaded is still false.
            LoadThemeType();
            LoadColor(colorPickerAccent, GetAccentColor);
            LoadColor(colorPickerFocusRect, GetFocusRectColor);
            LoadColor(colorPickerBackground, GetBackgroundColor);
            LoadColor(colorPickerPageBackground, GetPageBackgroundColor);
            
            // Always load the secondary focus rect color, as it will
            // be used to color the border everywhere except around focused video
            LoadColor(colorPickerFocusRectSecondary, GetSecondaryFocusRectColor);

            // Load color picker values. These will use the originally saved custom color values if any
            // exist. If they don't, then the built in dark/light colors will be used based on the active theme.
            Color? bgColor = PlayerData.CustomColors.GetUserBackgroundColor(PlayerThemeKind.Custom)?.ToColor();
            // A null background, meaning no saved custom background, leaves the current thumbnail
            // unchanged.
            UpdateCustomThemePreviewImage(bgColor);

            // Setting the font names and size values here can raise the control handlers, which
            // start font and size updates.
            LoadFonts();

            LoadButtonStyles();
            LoadCaptionsPlacement();
            LoadCaptionsColor();
            LoadCaptionsTextShadow();
        }

        // Set after every call, including calls that skipped the load, which turns on saving and
        // the preview updates started by RadioCheckedChanged.
        DataLoaded = true;
    }

    public override void SaveData()
    {
        // The base class saves first; this tab then saves only after its controls have been
        // filled.
        base.SaveData();

        // don't accidentally save empty data since the GUI won't be loaded and data not harvested
        if (!DataLoaded) return;

        SaveThemeType();

        // this is logic so that we don't update accent color values from the black and white preset
        // unless the user has physically done so.
        if (accentColorHasChanged)
        {
            SaveColor(GetAccentColor(), colorPickerAccent);
        }
        if (focusRectColorHasChanged)
        {
            SaveColor(GetFocusRectColor(), colorPickerFocusRect);
        }
        if (secondaryFocusRectColorHasChanged)
        {
            SaveColor(GetSecondaryFocusRectColor(), colorPickerFocusRectSecondary);
        }

        // The background and page-background colours are written on every save, unlike the three
        // flagged colours above.
        SaveColor(GetBackgroundColor(), colorPickerBackground);

        SaveColor(GetPageBackgroundColor(), colorPickerPageBackground);

        SaveFonts();
        SaveButtonStyles();
        SaveCaptionsPlacement();
        SaveCaptionsColors();
        SaveCaptionsTextShadow();

        // Clears the flags so a later save does not rewrite these colours unless they are picked
        // again.
        accentColorHasChanged = false;
        focusRectColorHasChanged = false;
        secondaryFocusRectColorHasChanged = false;
    }

    /// <summary>
    /// Applies the chosen style to all three navigation buttons and starts a preview options
    /// refresh that is not awaited.
    /// </summary>
    private void ButtonStyleCombo_SelectionChangeCommitted(object sender, EventArgs e)
    {
        SaveButtonStyles();

        jtf.RunAsync(async () => { await PreviewTab.UpdateOptionsAsync(); }).Forget();
    }

    /// <summary>
    /// Saves the theme first so the scheme and theme kind reflect the new choice. Every picker is
    /// then reloaded from the saved custom colours for that theme, or from the regenerated scheme.
    /// </summary>
    private void RadioCheckedChanged(object sender, EventArgs e)
    {
        SaveThemeType();

        LoadColor(colorPickerAccent, GetAccentColor);
        LoadColor(colorPickerFocusRect, GetFocusRectColor);
        LoadColor(colorPickerBackground, GetBackgroundColor);
        LoadColor(colorPickerPageBackground, GetPageBackgroundColor);
        // Always load the secondary focus rect color, as it will
        // be used to color the border everywhere except around focused video        
        LoadColor(colorPickerFocusRectSecondary, GetSecondaryFocusRectColor);

        // Background is not important for dark theme (disable it, but keep its value)
        EnableBackgroundColorPicker();

        // Only the custom theme has a drawn thumbnail, so the thumbnail follows the background
        // colour just loaded.
        if (PlayerThemeKindFromUi() is PlayerThemeKind.Custom)
        {
            UpdateCustomThemePreviewImage(colorPickerBackground.Color);
        }

        // While LoadData is still running, the page background and preview are left alone.
        if (DataLoaded)
        {
            jtf.RunAsync(async () =>
            {
                await UpdatePageBackgroundAndPreviewAsync();
            }).Forget();
        }
    }

    private void EnableBackgroundColorPicker()
    {
        // The background picker is usable only for the custom theme on a player that shows menus
        // and controls. For example, custom with Chromeless true disables it; the picker still
        // shows its colour because ShowColorWhenDisabled is set.
        var enabled = radioCustom.Checked && PlayerData.Chromeless is false;
        colorPickerBackground.Enabled = enabled;
        labelBackgroundColor.Enabled = enabled;
    }

    /// <summary>
    /// Passes the whole-number percentage to the shared size update, which the handler does not
    /// wait for.
    /// </summary>
    private void TextSizeBox_ValueChanged(object sender, EventArgs e)
    {
        jtf.RunAsync(async () =>
        {
            await UpdateTextSizeAsync((int)textSizeBox.Value);
        }).Forget();
    }

    private void ComboBoxCaptionsFonts_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Empty names, such as while the combo text is being edited, are ignored. Otherwise the
        // shared font update receives the old caption font, the new one, a setter for the player,
        // and a callback that refreshes only the caption options and ignores its argument.
        if (!string.IsNullOrEmpty(comboBoxCaptionsFonts.SelectedFontName))
        {
            jtf.RunAsync(async () =>
            {
                await UpdateFontAsync(Factory.CurrentPlayer.ClosedCaptionsFontName, comboBoxCaptionsFonts.SelectedFontName,
                    fontName => Factory.CurrentPlayer.ClosedCaptionsFontName = fontName,
                    async (_) => await PreviewTab.SetCcOptionsAsync());
            }).Forget();

        }
    }

    private void ComboBoxFonts_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Same flow as the caption font, but it sets the player's interface font and refreshes the
        // preview font.
        if (!string.IsNullOrEmpty(comboBoxFonts.SelectedFontName))
        {
            jtf.RunAsync(async () =>
            {
                await UpdateFontAsync(Factory.CurrentPlayer.FontName, comboBoxFonts.SelectedFontName,
                    fontName => Factory.CurrentPlayer.FontName = fontName, UpdatePreviewFontAsync);
            }).Forget();
        }
    }

    private void ColorPickerAccent_ThemeColorSelected(object sender, ThemeColorEventArgs e)
    {
        // Marks the accent as chosen by the user so that SaveData rewrites it too, then saves it
        // at once and refreshes the preview.
        accentColorHasChanged = true;
        SaveColor(GetAccentColor(), colorPickerAccent);

        jtf.RunAsync(async () => { await UpdatePreviewAsync(); }).Forget();
    }

    private void ColorPickerFocusRect_ThemeColorSelected(object sender, ThemeColorEventArgs e)
    {
        focusRectColorHasChanged = true;
        SaveColor(GetFocusRectColor(), colorPickerFocusRect);

        jtf.RunAsync(async () => { await UpdatePreviewAsync(); }).Forget();
    }

    private void ColorPickerFocusRectSecondary_ThemeColorSelected(object sender, ThemeColorEventArgs e)
    {
        secondaryFocusRectColorHasChanged = true;
        SaveColor(GetSecondaryFocusRectColor(), colorPickerFocusRectSecondary);

        jtf.RunAsync(async () => { await UpdatePreviewAsync(); }).Forget();
    }

    /// <summary>
    /// Order matters: the thumbnail is redrawn and the background saved first, then the accent and
    /// both focus pickers are reloaded from the saved custom colours or the regenerated scheme, so
    /// they show the values that now apply.
    /// </summary>
    private void ColorPickerBackground_ThemeColorSelected(object sender, ThemeColorEventArgs e)
    {
        UpdateCustomThemePreviewImage(colorPickerBackground.Color);
        SaveColor(GetBackgroundColor(), colorPickerBackground);
        LoadColor(colorPickerAccent, GetAccentColor);
        LoadColor(colorPickerFocusRect, GetFocusRectColor);
        LoadColor(colorPickerFocusRectSecondary, GetSecondaryFocusRectColor);

        jtf.RunAsync(async () => { await UpdatePreviewAsync(); }).Forget();
    }

    private void ColorPickerPageBackground_ThemeColorSelected(object sender, ThemeColorEventArgs e)
    {
        // Saves the page background, then pushes it to the preview and to listeners when the
        // player type is unified, and refreshes the preview.
        SaveColor(GetPageBackgroundColor(), colorPickerPageBackground);

        jtf.RunAsync(async () =>
        {
            await UpdatePageBackgroundAndPreviewAsync();
        }).Forget();
    }

    private void LoadThemeType()
    {
        // Clears all three radios first, so exactly one ends up checked whatever state came
        // before.
        radioDark.Checked = radioLight.Checked = radioCustom.Checked = false;

        switch (PlayerData.ThemeKind)
        {
            case PlayerThemeKind.Dark:
                radioDark.Checked = true;
                break;
            case PlayerThemeKind.Light:
                radioLight.Checked = true;
                break;
            case PlayerThemeKind.Custom:
                radioCustom.Checked = true;
                break;
            // A player with no saved theme kind is shown as dark.
            case null:
                radioDark.Checked = true;
                break;
            default:
                // Any theme kind other than dark, light, custom or null is rejected.
                throw new ArgumentOutOfRangeException();
        }
    }

    private void SaveThemeType()
    {
        // Ignores radio changes raised while the controls are being filled, so the stored theme is
        // not overwritten with a half-loaded choice.
        if (!DataLoaded) return;

        // Both the light and custom radios select the scheme named for light; only the dark radio
        // selects the dark one.
        PlayerData.UnifiedColorScheme = GetColorScheme(radioDark.Checked ? "Unified Dark" : "Unified Light"); // Care on this string, must be compliant with Publish Profile Theme name
        PlayerData.ThemeKind = PlayerThemeKindFromUi();
    }

    /// <summary>
    /// Maps the radio states to a theme kind. Custom alone gives Custom and light alone gives
    /// Light; dark, nothing checked, or both custom and light checked all give Dark.
    /// </summary>
    private PlayerThemeKind PlayerThemeKindFromUi() =>
        (radioCustom.Checked, radioLight.Checked) switch
        {
            (true, false) => PlayerThemeKind.Custom,
            (false, true) => PlayerThemeKind.Light,
            _ => PlayerThemeKind.Dark
        };

    /// <summary>
    /// Returns the first scheme whose name matches, ignoring case under the invariant culture, or
    /// the frame's default unified scheme when none matches.
    /// </summary>
    private PlayerColorScheme? GetColorScheme(string name)
    {
        // try to use the builtin dark or light theme
        foreach (var colorScheme in PlayerData.ColorSchemes.Schemes)
        {
            if (colorScheme.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)) return colorScheme;
        }

        // otherwise use the default
        return PlayerData.FrameDefaultData.GetDefaultUnifiedScheme();
    }

    /// <summary>
    /// Each of these getters reads from the scheme passed in, or from a freshly generated unified
    /// scheme when the argument is null. That is how LoadColor calls them through
    /// getColor.Invoke(null).
    /// </summary>
    private PlayerColorSchemeColor? GetAccentColor(PlayerColorScheme? colorScheme = null) => GetAccentColorFromColorScheme(colorScheme ?? GetColorScheme());

    /// <summary>
    /// The slide background lives in the base group under slide_bg, and the page background under
    /// bg.
    /// </summary>
    private PlayerColorSchemeColor? GetBackgroundColor(PlayerColorScheme colorScheme = null) =>
        GetColorFromColorScheme(colorScheme ?? GetColorScheme(), "base", "slide_bg");

    private PlayerColorSchemeColor GetPageBackgroundColor(PlayerColorScheme? colorScheme = null) =>
        GetColorFromColorScheme(colorScheme ?? GetColorScheme(), "base", "bg");

    /// <summary>
    /// Both focus-ring colours live in the accessibility group, as focus_rect and
    /// focus_rect_secondary.
    /// </summary>
    private PlayerColorSchemeColor? GetFocusRectColor(PlayerColorScheme? colorScheme = null) =>
        GetColorFromColorScheme(colorScheme ?? GetColorScheme(), "accessibility", "focus_rect");
    
    private PlayerColorSchemeColor? GetSecondaryFocusRectColor(PlayerColorScheme? colorScheme = null) =>
        GetColorFromColorScheme(colorScheme ?? GetColorScheme(), "accessibility", "focus_rect_secondary");

    /// <summary>
    /// Generates a new unified scheme from the player data on every call.
    /// </summary>
    private PlayerColorScheme GetColorScheme()
    {
        return PlayerData.GenerateUnifiedColorScheme();
    }

    /// <summary>
    /// Looks up the named group, then the named colour inside it.
    /// </summary>
    private static PlayerColorSchemeColor? GetColorFromColorScheme(PlayerColorScheme colorScheme, string groupName, string propName) =>
        colorScheme.FindColorSchemeGroup(groupName).FindColor(propName);

    /// <summary>
    /// Returns null when the scheme has no base group. When the group has no brandhighlight colour,
    /// one is created and added to that group, so the scheme passed in is changed and later lookups
    /// find the same object.
    /// </summary>
    private static PlayerColorSchemeColor? GetAccentColorFromColorScheme(PlayerColorScheme colorScheme)
    {
        PlayerColorSchemeGroup? group = colorScheme.FindColorSchemeGroup("base");
        if (group is null)
        {
            return null;
        }

        PlayerColorSchemeColor? accentColor = group.FindColor("brandhighlight");
        if (accentColor is not null)
        {
            return accentColor;
        }

        // The created colour has a linear fill rotated 90 with one stop at position 0, RGB string
        // 0xffffff and Alpha 100.
        accentColor = new PlayerColorSchemeColor
        {
            Name = "brandhighlight",
            Fill = new PlayerColorSchemeColorFill
            {
                Type = "linear",
                Rotation = 90,
                Colors =
                [
                    new PlayerColorSchemeColorFillStop { Alpha = 100, RGB = "0xffffff", Stop = 0 }
                ]
            }
        };

        group.AddColor(accentColor);
        return accentColor;
    }

    /// <summary>
    /// Loads a picker from the saved custom colour or the scheme colour, with the getter as a last
    /// fallback. A null colour or a fill with no stops leaves the picker unchanged.
    /// </summary>
    private void LoadColor(MetroColorPickerButton colorPicker, Func<PlayerColorScheme, PlayerColorSchemeColor> getColor)
    {
        // Try to use the saved modified colors from the custom theme modification UI first. If none exist, pull the values from the active UI color scheme.
        var color = GetUserColorByColorPickerForLoad(colorPicker) ?? getColor.Invoke(null);

        if (color is not null && color.Fill.Colors.Count > 0)
        {
            // Only the first fill stop is used. A non-empty theme colour is preferred, which keeps
            // the link to a palette slot; otherwise the stop's RGB string is parsed.
            var themeColor = color.Fill.Colors[0].ThemeColor;
            if (!themeColor.IsEmpty)
            {
                colorPicker.Color = themeColor;
            }
            else
            {
                colorPicker.Color = color.Fill.Colors[0].GetColorFromRGBString();
            }
        }
    }

    /// <summary>
    /// A null colour leaves the current thumbnail in place.
    /// </summary>
    private void UpdateCustomThemePreviewImage(ThemeColor? themeColor)
    {
        if (themeColor is not { } themeColorValue)
        {
            return;
        }

        Color colorValue = themeColorValue.ToColor();
        // Whether the colour counts as dark is decided by contrast ratio, and that chooses between
        // the two fixed border and top-bar greys.
        bool isColorDark = ColorSchemeBuilderExtensions.IsDarkBasedOnContrastRatio(colorValue);

        // The old image is disposed only after the new one is assigned, so the picture box never
        // holds a disposed image.
        Image oldImage = pictureCustom.Image;
        pictureCustom.Image = GenerateUnifiedCustomThemePreviewImage(colorValue, isColorDark);
        oldImage?.Dispose();
    }

    /// <summary>
    /// Returns either the modified user provided custom theme color if it exists. Otherwise returns what's currently present on the UI.
    /// </summary>
    private PlayerColorSchemeColor GetUserColorByColorPickerForLoad(MetroColorPickerButton colorPicker)
    {
        // The theme kind comes from the radios, not from the saved player data, so it follows the
        // user's current selection.
        PlayerThemeKind playerTheme = PlayerThemeKindFromUi();
        PlayerCustomColors custom = PlayerData.CustomColors;
        PlayerColorScheme currentScheme = PlayerData.GenerateUnifiedColorScheme();

        // Pickers are matched by reference. For each of the five scheme pickers, the user's saved
        // colour for this theme wins; otherwise the colour comes from the scheme generated above.
        if (ReferenceEquals(colorPicker, colorPickerAccent))
        {
            return custom.GetUserAccentColor(playerTheme) ?? GetAccentColor(currentScheme);
        }
        else if (ReferenceEquals(colorPicker, colorPickerFocusRect))
        {
            return custom.GetUserAccessibilityFocusColor(playerTheme) ?? GetFocusRectColor(currentScheme);
        }
        else if (ReferenceEquals(colorPicker, colorPickerFocusRectSecondary))
        {
            return custom.GetUserSecondaryAccessibilityFocusColor(playerTheme) ?? GetSecondaryFocusRectColor(currentScheme);
        }
        else if (ReferenceEquals(colorPicker, colorPickerBackground))
        {
            return custom.GetUserBackgroundColor(playerTheme) ?? GetBackgroundColor(currentScheme);
        }
        else if (ReferenceEquals(colorPicker, colorPickerPageBackground))
        {
            return custom.GetUserPageBackgroundColor(playerTheme) ?? GetPageBackgroundColor(currentScheme);
        }

        // The caption pickers and any other control are not handled here and are rejected.
        throw new ArgumentException(nameof(colorPicker));
    }

    /// <summary>
    /// Writes the picker's colour into the first fill stop of the user slot for the current theme.
    /// When that slot lookup returns null, it writes into the scheme colour passed in instead. A
    /// null argument returns before anything is touched.
    /// </summary>
    private void SaveColor(IPlayerColorSchemeColor colorSchemeColor, MetroColorPickerButton colorPicker)
    {
        if (colorSchemeColor is null)
        {
            return;
        }

        // Logic to make sure we override the proper custom color field if the custom player theme is active.
        IPlayerColorSchemeColor colorToUse = GetUserColorByColorPickerForSave(colorPicker);
        colorToUse ??= colorSchemeColor;

        if (colorToUse.Fill.Colors.Count > 0)
        {
            // The theme colour and its resolved RGB are stored together, so the loader can use
            // either one.
            colorToUse.Fill.Colors[0].ThemeColor = colorPicker.Color;
            colorToUse.Fill.Colors[0].RGB = colorPicker.Color.ToColor();
        }

        // Set even when the fill had no stops and nothing was written.
        PlayerData.UnifiedColorScheme.Modified = true;
    }

    /// <summary>
    /// Same picker mapping as the load lookup, but each getter is given a new empty colour as its
    /// fallback, and nothing comes from the scheme.
    /// </summary>
    private PlayerColorSchemeColor GetUserColorByColorPickerForSave(MetroColorPickerButton colorPicker)
    {
        PlayerThemeKind playerTheme = PlayerThemeKindFromUi();
        PlayerCustomColors custom = PlayerData.CustomColors;

        if (ReferenceEquals(colorPicker, colorPickerAccent))
        {
            return custom.GetUserAccentColor(playerTheme, PlayerColorSchemeColor.CreateEmpty());
        }
        else if (ReferenceEquals(colorPicker, colorPickerFocusRect))
        {
            return custom.GetUserAccessibilityFocusColor(playerTheme, PlayerColorSchemeColor.CreateEmpty());
        }
        else if (ReferenceEquals(colorPicker, colorPickerFocusRectSecondary))
        {
            return custom.GetUserSecondaryAccessibilityFocusColor(playerTheme, PlayerColorSchemeColor.CreateEmpty());
        }
        else if (ReferenceEquals(colorPicker, colorPickerBackground))
        {
            return custom.GetUserBackgroundColor(playerTheme, PlayerColorSchemeColor.CreateEmpty());
        }
        else if (ReferenceEquals(colorPicker, colorPickerPageBackground))
        {
            return custom.GetUserPageBackgroundColor(playerTheme, PlayerColorSchemeColor.CreateEmpty());
        }

        throw new ArgumentException(nameof(colorPicker));
    }

    /// <summary>
    /// Fills both font combos by name and both size boxes from the current player's percentages.
    /// </summary>
    private void LoadFonts()
    {
        comboBoxFonts.Text = Factory.CurrentPlayer.FontName;
        comboBoxCaptionsFonts.Text = Factory.CurrentPlayer.ClosedCaptionsFontName;

        textSizeBox.Value = Factory.CurrentPlayer.FontScalingPercentage;
        captionSizeBox.Value = Factory.CurrentPlayer.CaptionFontScalingPercentage;

    }

    private void SaveFonts()
    {
        // Skipped until LoadData has filled the controls, so designer defaults such as the 75
        // percent text size are never saved.
        if (!DataLoaded) return;

        Factory.CurrentPlayer.FontName = comboBoxFonts.Text;
        Factory.CurrentPlayer.FontScalingPercentage = (int)textSizeBox.Value;

        Factory.CurrentPlayer.ClosedCaptionsFontName = comboBoxCaptionsFonts.Text;
        Factory.CurrentPlayer.CaptionFontScalingPercentage = (int)captionSizeBox.Value;

    }

    private void LoadButtonStyles()
    {
        // Clears the items before loading the enum, so repeated loads do not add duplicate
        // entries.
        comboNavigation.ClearItems();
        comboNavigation.LoadEnum(typeof(ButtonType));
        // The combo shows only the next-button type, while SaveButtonStyles writes one value to
        // next, previous and submit.
        comboNavigation.SelectedEnum = Factory.CurrentPlayer.NextButtonType;
    }

    private void SaveButtonStyles()
    {
        // Casts the combo's selected enum back to a button type and applies it to all three
        // buttons.
        ButtonType buttonType = (ButtonType)comboNavigation.SelectedEnum;
        Factory.CurrentPlayer.NextButtonType = buttonType;
        Factory.CurrentPlayer.PreviousButtonType = buttonType;
        Factory.CurrentPlayer.SubmitButtonType = buttonType;
    }

    /// <summary>
    /// Cleared and reloaded on every LoadData, then set to the player's stored placement.
    /// </summary>
    private void LoadCaptionsPlacement()
    {
        comboBoxCaptionsPlacement.ClearItems();
        comboBoxCaptionsPlacement.LoadEnum(typeof(ClosedCaptionsPlacement));
        comboBoxCaptionsPlacement.SelectedEnum = Factory.CurrentPlayer.ClosedCaptionsPlacement;
    }

    private void SaveCaptionsPlacement()
    {
        Factory.CurrentPlayer.ClosedCaptionsPlacement = (ClosedCaptionsPlacement)comboBoxCaptionsPlacement.SelectedEnum;
    }

    /// <summary>
    /// Loaded the same way as placement, from the text shadow enum.
    /// </summary>
    private void LoadCaptionsTextShadow()
    {
        comboBoxCaptionTextShadow.ClearItems();
        comboBoxCaptionTextShadow.LoadEnum(typeof(ClosedCaptionsTextShadow));
        comboBoxCaptionTextShadow.SelectedEnum = Factory.CurrentPlayer.ClosedCaptionsTextShadow;
    }

    private void SaveCaptionsTextShadow()
    {
        Factory.CurrentPlayer.ClosedCaptionsTextShadow = (ClosedCaptionsTextShadow)comboBoxCaptionTextShadow.SelectedEnum;
    }

    private void LoadCaptionsColor()
    {
        // Caption colours are stored as plain colours, so the pickers get colours not linked to
        // any theme slot.
        colorPickerCaptionBackground.Color = ThemeColor.FromColor(Factory.CurrentPlayer.ClosedCaptionsBackgroundColor);
        colorPickerCaptionForeground.Color = ThemeColor.FromColor(Factory.CurrentPlayer.ClosedCaptionsForegroundColor);
    }

    private void SaveCaptionsColors()
    {
        // Only the resolved colours are written back, so any theme-slot link chosen in the picker
        // is not kept.
        Factory.CurrentPlayer.ClosedCaptionsBackgroundColor = colorPickerCaptionBackground.Color.ToColor();
        Factory.CurrentPlayer.ClosedCaptionsForegroundColor = colorPickerCaptionForeground.Color.ToColor();
    }

    public void NotifyLanguageChange()
    {
        //Needed to refresh fonts in their Language FontFamilies
        LoadFonts();
    }

    private async Task UpdatePageBackgroundAndPreviewAsync()
    {
        // The page background is sent to the preview and to listeners only for the unified player
        // type with a preview open. The general preview refresh that follows runs in every case.
        if (PreviewTab != null && Factory.CurrentPlayer.PlayerType == "unified")
        {
            var color = PageBackgroundColor();
            await PreviewTab.UpdateBackgroundColorAsync(color);
            NotifyBackgroundColorChange(color);
        }

        await UpdatePreviewAsync();
    }

    /// <summary>
    /// Disposes the component container when it exists, then lets the base class release the
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control, applies localized text, sizes and positions from the resource file,
    /// and adds them to the tab. Both size boxes accept 75 to 200 percent in whole steps; text
    /// starts at 75 and captions at 100 until LoadFonts runs. The two caption pickers allow
    /// opacity, while the theme pickers do not. Layout is suspended while the controls are set up,
    /// and the picture boxes and number boxes are batched with BeginInit and EndInit.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(PlayerUnifiedColorAndEffectsTab));
        labelColorSchemes = new MetroLabel();
        pictureDark = new PictureBox();
        pictureLight = new PictureBox();
        pictureCustom = new PictureBox();
        radioDark = new MetroRadioButton();
        radioLight = new MetroRadioButton();
        radioCustom = new MetroRadioButton();
        labelBackgroundColor = new MetroLabel();
        colorPickerBackground = new MetroColorPickerButton();
        labelAccentColor = new MetroLabel();
        colorPickerAccent = new MetroColorPickerButton();
        labelFocusRectColor = new MetroLabel();
        colorPickerFocusRect = new MetroColorPickerButton();
        colorPickerFocusRectSecondary = new MetroColorPickerButton();
        labelExFont = new MetroLabel();
        comboBoxFonts = new FontComboBox();
        textSizeBox = new MetroNumericUpDown();
        labelNavigation = new MetroLabel();
        comboNavigation = new MetroComboBox();
        hSeparator = new LabelEx();
        labelCaptionsHeader = new MetroLabel();
        labelCaptionForeground = new MetroLabel();
        colorPickerCaptionForeground = new MetroColorPickerButton();
        labelCaptionBackground = new MetroLabel();
        colorPickerCaptionBackground = new MetroColorPickerButton();
        labelExCaptionFont = new MetroLabel();
        comboBoxCaptionsFonts = new FontComboBox();
        captionSizeBox = new MetroNumericUpDown();
        labelCaptionsPlacement = new MetroLabel();
        comboBoxCaptionsPlacement = new MetroComboBox();
        labelPageBackgroundColor = new MetroLabel();
        colorPickerPageBackground = new MetroColorPickerButton();
        labelCaptionTextShadow = new MetroLabel();
        comboBoxCaptionTextShadow = new MetroComboBox();
        focusColorInfo = new MetroLearnMoreTooltip(Properties.Resources.AccessibilityFocusColorTipText);
        ((ISupportInitialize)pictureDark).BeginInit();
        ((ISupportInitialize)pictureLight).BeginInit();
        ((ISupportInitialize)pictureCustom).BeginInit();
        ((ISupportInitialize)textSizeBox).BeginInit();
        ((ISupportInitialize)captionSizeBox).BeginInit();
        SuspendLayout();
        // 
        // labelColorSchemes
        // 
        resources.ApplyResources(labelColorSchemes, "labelColorSchemes");
        labelColorSchemes.LabelType = MetroLabelType.Header;
        labelColorSchemes.Name = "labelColorSchemes";
        // 
        // pictureDark
        // 
        resources.ApplyResources(pictureDark, "pictureDark");
        pictureDark.Name = "pictureDark";
        pictureDark.TabStop = false;
        // 
        // pictureLight
        // 
        resources.ApplyResources(pictureLight, "pictureLight");
        pictureLight.Name = "pictureLight";
        pictureLight.TabStop = false;
        // 
        // pictureCustom
        // 
        resources.ApplyResources(pictureCustom, "pictureCustom");
        pictureCustom.Name = "pictureCustom";
        pictureCustom.TabStop = false;
        // 
        // radioDark
        // 
        resources.ApplyResources(radioDark, "radioDark");
        radioDark.AutoToolTip = false;
        radioDark.Name = "radioDark";
        radioDark.TabStop = true;
        // 
        // radioLight
        // 
        resources.ApplyResources(radioLight, "radioLight");
        radioLight.AutoToolTip = false;
        radioLight.Name = "radioLight";
        radioLight.TabStop = true;
        // 
        // radioCustom
        // 
        resources.ApplyResources(radioCustom, "radioCustom");
        radioCustom.AutoToolTip = false;
        radioCustom.Name = "radioCustom";
        radioCustom.TabStop = true;
        // 
        // labelBackgroundColor
        // 
        resources.ApplyResources(labelBackgroundColor, "labelBackgroundColor");
        labelBackgroundColor.Name = "labelBackgroundColor";
        labelBackgroundColor.Text = resources.GetObject("labelBackgroundColor.Text")?.ToString();
        // 
        // colorPickerBackground
        // 
        colorPickerBackground.AllowDown = true;
        resources.ApplyResources(colorPickerBackground, "colorPickerBackground");
        colorPickerBackground.Name = "colorPickerBackground";
        colorPickerBackground.ShowColorWhenDisabled = true;
        colorPickerBackground.ShowDropArrow = true;
        colorPickerBackground.SupportOpacity = false;
        // 
        // labelAccentColor
        // 
        resources.ApplyResources(labelAccentColor, "labelAccentColor");
        labelAccentColor.Name = "labelAccentColor";
        // 
        // colorPickerAccent
        // 
        colorPickerAccent.AllowDown = true;
        resources.ApplyResources(colorPickerAccent, "colorPickerAccent");
        colorPickerAccent.Name = "colorPickerAccent";
        colorPickerAccent.ShowColorWhenDisabled = false;
        colorPickerAccent.ShowDropArrow = true;
        colorPickerAccent.SupportOpacity = false;
        // 
        // labelFocusRectColor
        // 
        resources.ApplyResources(labelFocusRectColor, "labelFocusRectColor");
        labelFocusRectColor.Name = "labelFocusRectColor";
        // 
        // colorPickerFocusRect
        // 
        colorPickerFocusRect.AllowDown = true;
        resources.ApplyResources(colorPickerFocusRect, "colorPickerFocusRect");
        colorPickerFocusRect.Name = "colorPickerFocusRect";
        colorPickerFocusRect.ShowColorWhenDisabled = false;
        colorPickerFocusRect.ShowDropArrow = true;
        colorPickerFocusRect.SupportOpacity = false;
        // 
        // colorPickerFocusRectSecondary
        // 
        colorPickerFocusRectSecondary.AllowDown = true;
        resources.ApplyResources(colorPickerFocusRectSecondary, "colorPickerFocusRectSecondary");
        colorPickerFocusRectSecondary.Name = "colorPickerFocusRectSecondary";
        colorPickerFocusRectSecondary.ShowColorWhenDisabled = false;
        colorPickerFocusRectSecondary.ShowDropArrow = true;
        colorPickerFocusRectSecondary.SupportOpacity = false;
        // 
        // labelExFont
        // 
        resources.ApplyResources(labelExFont, "labelExFont");
        labelExFont.Name = "labelExFont";
        // 
        // comboBoxFonts
        // 
        comboBoxFonts.AutoCompleteMode = AutoCompleteMode.Append;
        comboBoxFonts.AutoCompleteSource = AutoCompleteSource.ListItems;
        comboBoxFonts.DropDownWidth = 285;
        resources.ApplyResources(comboBoxFonts, "comboBoxFonts");
        comboBoxFonts.Name = "comboBoxFonts";
        comboBoxFonts.PlaceholderText = null;
        comboBoxFonts.ShowMnemonic = false;
        // 
        // textSizeBox
        // 
        textSizeBox.BackColor = Color.FromArgb(232, 234, 236);
        textSizeBox.DecimalPlaces = 0;
        textSizeBox.Increment = 1d;
        textSizeBox.Indeterminate = false;
        resources.ApplyResources(textSizeBox, "textSizeBox");
        textSizeBox.Maximum = 200d;
        textSizeBox.Minimum = 75d;
        textSizeBox.Name = "textSizeBox";
        textSizeBox.PostFix = "%";
        textSizeBox.ShouldConstrainTextLength = false;
        textSizeBox.Value = 75d;
        textSizeBox.ValueAsFloat = 75f;
        // 
        // labelNavigation
        // 
        resources.ApplyResources(labelNavigation, "labelNavigation");
        labelNavigation.Name = "labelNavigation";
        // 
        // comboNavigation
        // 
        comboNavigation.DropDownStyle = ComboBoxStyle.DropDownList;
        comboNavigation.FormattingEnabled = true;
        resources.ApplyResources(comboNavigation, "comboNavigation");
        comboNavigation.Name = "comboNavigation";
        comboNavigation.PlaceholderText = null;
        comboNavigation.ShowMnemonic = false;
        // 
        // hSeparator
        // 
        hSeparator.AllowWrapping = true;
        hSeparator.BackColor = Color.FromArgb(221, 227, 231);
        resources.ApplyResources(hSeparator, "hSeparator");
        hSeparator.Name = "hSeparator";
        // 
        // labelCaptionsHeader
        // 
        resources.ApplyResources(labelCaptionsHeader, "labelCaptionsHeader");
        labelCaptionsHeader.LabelType = MetroLabelType.Header;
        labelCaptionsHeader.Name = "labelCaptionsHeader";
        // 
        // labelCaptionForeground
        // 
        resources.ApplyResources(labelCaptionForeground, "labelCaptionForeground");
        labelCaptionForeground.Name = "labelCaptionForeground";
        // 
        // colorPickerCaptionForeground
        // 
        colorPickerCaptionForeground.AllowDown = true;
        resources.ApplyResources(colorPickerCaptionForeground, "colorPickerCaptionForeground");
        colorPickerCaptionForeground.Name = "colorPickerCaptionForeground";
        colorPickerCaptionForeground.ShowColorWhenDisabled = false;
        colorPickerCaptionForeground.ShowDropArrow = true;
        colorPickerCaptionForeground.SupportOpacity = true;
        // 
        // labelCaptionBackground
        // 
        resources.ApplyResources(labelCaptionBackground, "labelCaptionBackground");
        labelCaptionBackground.Name = "labelCaptionBackground";
        // 
        // colorPickerCaptionBackground
        // 
        colorPickerCaptionBackground.AllowDown = true;
        resources.ApplyResources(colorPickerCaptionBackground, "colorPickerCaptionBackground");
        colorPickerCaptionBackground.Name = "colorPickerCaptionBackground";
        colorPickerCaptionBackground.ShowColorWhenDisabled = false;
        colorPickerCaptionBackground.ShowDropArrow = true;
        colorPickerCaptionBackground.SupportOpacity = true;
        // 
        // labelExCaptionFont
        // 
        resources.ApplyResources(labelExCaptionFont, "labelExCaptionFont");
        labelExCaptionFont.Name = "labelExCaptionFont";
        // 
        // comboBoxCaptionsFonts
        // 
        comboBoxCaptionsFonts.AutoCompleteMode = AutoCompleteMode.Append;
        comboBoxCaptionsFonts.AutoCompleteSource = AutoCompleteSource.ListItems;
        comboBoxCaptionsFonts.DropDownWidth = 285;
        resources.ApplyResources(comboBoxCaptionsFonts, "comboBoxCaptionsFonts");
        comboBoxCaptionsFonts.Name = "comboBoxCaptionsFonts";
        comboBoxCaptionsFonts.PlaceholderText = null;
        comboBoxCaptionsFonts.ShowMnemonic = false;
        // 
        // captionSizeBox
        // 
        captionSizeBox.BackColor = Color.FromArgb(232, 234, 236);
        captionSizeBox.DecimalPlaces = 0;
        captionSizeBox.Increment = 1d;
        captionSizeBox.Indeterminate = false;
        resources.ApplyResources(captionSizeBox, "captionSizeBox");
        captionSizeBox.Maximum = 200d;
        captionSizeBox.Minimum = 75d;
        captionSizeBox.Name = "captionSizeBox";
        captionSizeBox.PostFix = "%";
        captionSizeBox.ShouldConstrainTextLength = false;
        captionSizeBox.Value = 100d;
        captionSizeBox.ValueAsFloat = 100f;
        // 
        // labelCaptionsPlacement
        // 
        resources.ApplyResources(labelCaptionsPlacement, "labelCaptionsPlacement");
        labelCaptionsPlacement.Name = "labelCaptionsPlacement";
        // 
        // comboBoxCaptionsPlacement
        // 
        comboBoxCaptionsPlacement.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxCaptionsPlacement.FormattingEnabled = true;
        resources.ApplyResources(comboBoxCaptionsPlacement, "comboBoxCaptionsPlacement");
        comboBoxCaptionsPlacement.Name = "comboBoxCaptionsPlacement";
        comboBoxCaptionsPlacement.PlaceholderText = null;
        comboBoxCaptionsPlacement.ShowMnemonic = false;
        // 
        // focusColorInfo
        // 
        resources.ApplyResources(focusColorInfo, "focusColorInfo");
        focusColorInfo.Name = "focusColorInfo";
        // 
        // labelPageBackgroundColor
        // 
        resources.ApplyResources(labelPageBackgroundColor, "labelPageBackgroundColor");
        labelPageBackgroundColor.Name = "labelPageBackgroundColor";
        // 
        // colorPickerPageBackground
        // 
        colorPickerPageBackground.AllowDown = true;
        resources.ApplyResources(colorPickerPageBackground, "colorPickerPageBackground");
        colorPickerPageBackground.Name = "colorPickerPageBackground";
        colorPickerPageBackground.ShowColorWhenDisabled = true;
        colorPickerPageBackground.ShowDropArrow = true;
        colorPickerPageBackground.SupportOpacity = false;
        // 
        // labelCaptionTextShadow
        // 
        resources.ApplyResources(labelCaptionTextShadow, "labelCaptionTextShadow");
        labelCaptionTextShadow.Name = "labelCaptionTextShadow";
        // 
        // comboBoxCaptionTextShadow
        // 
        comboBoxCaptionTextShadow.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxCaptionTextShadow.FormattingEnabled = true;
        resources.ApplyResources(comboBoxCaptionTextShadow, "comboBoxCaptionTextShadow");
        comboBoxCaptionTextShadow.Name = "comboBoxCaptionTextShadow";
        comboBoxCaptionTextShadow.PlaceholderText = null;
        comboBoxCaptionTextShadow.ShowMnemonic = false;
        // 
        // PlayerUnifiedColorAndEffectsTab
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.None;
        Controls.Add(labelCaptionTextShadow);
        Controls.Add(comboBoxCaptionTextShadow);
        Controls.Add(labelPageBackgroundColor);
        Controls.Add(colorPickerPageBackground);
        Controls.Add(labelColorSchemes);
        Controls.Add(pictureDark);
        Controls.Add(pictureLight);
        Controls.Add(pictureCustom);
        Controls.Add(radioDark);
        Controls.Add(radioLight);
        Controls.Add(radioCustom);
        Controls.Add(labelBackgroundColor);
        Controls.Add(colorPickerBackground);
        Controls.Add(labelAccentColor);
        Controls.Add(colorPickerAccent);
        Controls.Add(labelFocusRectColor);
        Controls.Add(focusColorInfo);
        Controls.Add(colorPickerFocusRect);
        Controls.Add(colorPickerFocusRectSecondary);
        Controls.Add(labelExFont);
        Controls.Add(comboBoxFonts);
        Controls.Add(textSizeBox);
        Controls.Add(labelNavigation);
        Controls.Add(comboNavigation);
        Controls.Add(hSeparator);
        Controls.Add(labelCaptionsHeader);
        Controls.Add(labelCaptionForeground);
        Controls.Add(colorPickerCaptionForeground);
        Controls.Add(labelCaptionBackground);
        Controls.Add(colorPickerCaptionBackground);
        Controls.Add(labelExCaptionFont);
        Controls.Add(comboBoxCaptionsFonts);
        Controls.Add(captionSizeBox);
        Controls.Add(labelCaptionsPlacement);
        Controls.Add(comboBoxCaptionsPlacement);
        Name = "PlayerUnifiedColorAndEffectsTab";
        ((ISupportInitialize)pictureDark).EndInit();
        ((ISupportInitialize)pictureLight).EndInit();
        ((ISupportInitialize)pictureCustom).EndInit();
        ((ISupportInitialize)textSizeBox).EndInit();
        ((ISupportInitialize)captionSizeBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
