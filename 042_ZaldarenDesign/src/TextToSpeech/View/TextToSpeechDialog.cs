/*
 * Runs a dialog where the user types or pastes a script (which may carry SSML markup), picks a
 * locale and a voice, and turns the script into speech audio and optional captions through the
 * view model. The constructor builds the controls and wires the handlers. OnShown then loads
 * locales and voices, fills the two combo boxes, and copies the view model's saved text and voice
 * into them. Text edits drive the Insert state, the placeholder prompts, the syntax highlighting
 * and the border colour, while locale and voice changes rebuild the voice list and store a default
 * voice per locale. Insert synthesizes through a progress dialog and commits the results, whereas
 * the AI audio button hands the script off through GenerationData and closes with Cancel.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Highlighting;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.TextToSpeech.ViewModel;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Wpf.View;
using ContextMenuEventArgs = System.Windows.Controls.ContextMenuEventArgs;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using ComboBoxStyle = System.Windows.Forms.ComboBoxStyle;

namespace Zaldaren.Design.TextToSpeech.View;

using TextEditor = ICSharpCode.AvalonEdit.TextEditor;

internal sealed class TextToSpeechDialog : MetroDialog
{
    /// <summary>
    /// Resource keys for the context menu headers, looked up through the dialog's
    /// ComponentResourceManager in InitializeComponent; nameof makes each value equal to its own
    /// name.
    /// </summary>
    private class ResourceStrings
    {
        public const string Undo = nameof(Undo);
        public const string Cut = nameof(Cut);
        public const string Copy = nameof(Copy);
        public const string Paste = nameof(Paste);
        public const string Delete = nameof(Delete);
        public const string SelectAll = nameof(SelectAll);
    }

    #region Protected Properties

    protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.TextToSpeech;

    #endregion

    #region Private Fields

    /// <summary>
    /// Starts true, so the first layout pass and the first preview button update act as supported
    /// until LoadViewModel computes the real value; when false, the warning banner is shown and
    /// Insert and Preview stay disabled.
    /// </summary>
    private bool isLanguageSupported = true;

    /// <summary>
    /// Static, so the rule removal in Initialize happens once per process, for the first dialog
    /// whose highlighting definition has more than one rule.
    /// </summary>
    private static bool xmlRuleRemoved;

    /// <summary>
    /// The definition captured from the editor style at construction; UpdateSyntaxHighlighting
    /// switches the editor between it and null.
    /// </summary>
    private IHighlightingDefinition syntaxHighlighting;

    private readonly ITextToSpeechViewModel textToSpeechViewModel;
    private readonly ITextToSpeech textToSpeech;
    /// <summary>
    /// Hard cap on the editor document length; TextBoxTextChanged trims anything beyond it.
    /// </summary>
    private const int MaxTextLength = 10000;

    /// <summary>
    /// Supplies the focused and unfocused border brushes; InitializeComponent replaces this
    /// instance before reading the unfocused colour.
    /// </summary>
    private StorylineStyleResources styleResources = new StorylineStyleResources();

    private IContainer components;
    private VoicesComboBox comboBoxVoices;
    private ElementHost textBoxHost;
    private TextEditor textBox;
    private System.Windows.Controls.ContextMenu contextMenu;
    private System.Windows.Controls.MenuItem undoMenuItem;
    private System.Windows.Controls.MenuItem cutMenuItem;
    private System.Windows.Controls.MenuItem copyMenuItem;
    private System.Windows.Controls.MenuItem pasteMenuItem;
    private System.Windows.Controls.MenuItem deleteMenuItem;
    private System.Windows.Controls.MenuItem selectAllMenuItem;
    private MetroButton buttonInsert;
    private MetroComboBox comboBoxLocales;
    private MediaMetroButton buttonPreviewVoice;
    private MetroLabel labelPreviewVoice;
    private System.Windows.Forms.Panel panelTextEntry;
    private MetroButton buttonCopyFromSlideNotes;
    private MetroLabel labelOr;
    private MetroLabel labelTypeOrPasteScript;
    private MetroCheckBox checkboxGenerateCaptions;
    private System.Windows.Forms.PictureBox learnMoreImage;
    private System.Windows.Forms.ToolTip toolTip;
    private AiMetroButton tryAiAudioButton;
    private MetroLabel tryAiAudioLabel;
    private System.Windows.Forms.Panel contentPanel;
    private ElementHost warningHost;

    #endregion

    #region Constructors

    public TextToSpeechDialog(ITextToSpeechViewModel textToSpeechViewModel, ITextToSpeech textToSpeech)
    {
        // The controls must exist before Initialize wires their events, and the view model must be
        // stored before Initialize reads SynthesizedText, HasCaptions and GenerateCaptions.
        InitializeComponent();

        this.textToSpeechViewModel = textToSpeechViewModel;
        this.textToSpeech = textToSpeech;

        Initialize();

        // First layout pass, run while isLanguageSupported is still true, so the warning area
        // stays collapsed; LoadViewModel repeats it once the flag is known.
        FixControlPositions();
    }

    #endregion

    #region Destructors

    protected override void Dispose(bool disposing)
    {
        // Handlers are unhooked and the preview is stopped only on the disposing path, so a
        // preview started from this dialog does not keep playing after it is disposed.
        if (disposing)
        {
            components?.Dispose();
            textToSpeechViewModel.StopVoicePreview();
                
            buttonInsert.Click -= InsertButtonClick;
            textBox.TextChanged -= TextBoxTextChanged;
            buttonPreviewVoice.Click -= ButtonPreviewVoiceClick;
            comboBoxLocales.SelectedIndexChanged -= ComboBoxLocalesSelectedIndexChanged;
            comboBoxVoices.SelectedIndexChanged -= ComboBoxVoicesSelectedIndexChanged;
            textToSpeechViewModel.ErrorPreviewing -= OnErrorPreviewingVoice;
            buttonCopyFromSlideNotes.Click -= ButtonCopyFromSlideNotesClick;
            tryAiAudioButton.Click -= TryAiAudioButtonClick;
            
            undoMenuItem.Click -= OnUndoMenuItemClick;
            copyMenuItem.Click -= OnCopyMenuItemClick;
            cutMenuItem.Click -= OnCutMenuItemClick;
            pasteMenuItem.Click -= OnPasteMenuItemClick;
            deleteMenuItem.Click -= OnDeleteMenuItemClick;
            selectAllMenuItem.Click -= OnSelectAllMenuItemClick;
            contextMenu.ContextMenuOpening -= OnContextMenuOpening;
            textBox.GotFocus -= OnTextBoxFocusChanged;
            textBox.LostFocus -= OnTextBoxFocusChanged;
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Protected Methods

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);

        // If loading fails, the dialog closes before LoadViewModel, so the saved text and voice
        // are never applied and none of the Update methods run.
        if (!InitializeVoicesAndLocales())
        {
            Close();
            return;
        }

        // Must follow InitializeVoicesAndLocales, because it selects items that exist only once
        // both combos are filled, and it computes isLanguageSupported.
        LoadViewModel();

        // These read textBox.Text, which LoadViewModel has just set, so the prompt, the Insert
        // state and the highlighting match the loaded script.
        UpdateCopySlideNotesControlsVisibility();
        UpdateGenerateButtonEnabled();
        UpdateSyntaxHighlighting();
            
        textBox.Focus();
    }
        

    #endregion

    #region Private Methods

    private void Initialize()
    {
        buttonPreviewVoice.Image = StockResources.GetImage(StockImages.Play);
        buttonPreviewVoice.Click += ButtonPreviewVoiceClick;
        buttonInsert.Click += InsertButtonClick;

        // Keeps the designer text for a fresh dialog and switches to the update wording when the
        // view model already holds synthesized text.
        buttonInsert.Text = string.IsNullOrEmpty(textToSpeechViewModel.SynthesizedText) ? buttonInsert.Text :
            Properties.Resources.AndUpdate;

        // Same pattern for the captions checkbox when captions already exist.
        checkboxGenerateCaptions.Text =
            textToSpeechViewModel.HasCaptions ? Properties.Resources.UpdateCaptions : checkboxGenerateCaptions.Text;

        undoMenuItem.Click += OnUndoMenuItemClick;
        cutMenuItem.Click += OnCutMenuItemClick;
        copyMenuItem.Click += OnCopyMenuItemClick;
        pasteMenuItem.Click += OnPasteMenuItemClick;
        deleteMenuItem.Click += OnDeleteMenuItemClick;
        selectAllMenuItem.Click += OnSelectAllMenuItemClick;
        textBox.ContextMenu = contextMenu;
        textBox.ContextMenuOpening += OnContextMenuOpening;

        textBox.GotFocus += OnTextBoxFocusChanged;
        textBox.LostFocus += OnTextBoxFocusChanged;

        // The editor style from InitializeComponent assigns the XML definition, so this captures
        // it before UpdateSyntaxHighlighting can set the property to null.
        syntaxHighlighting = textBox.SyntaxHighlighting;
        // Drops the second rule of the main rule set; the Count check means RemoveAt(1) never runs
        // on a set with fewer than two rules.
        if (!xmlRuleRemoved && syntaxHighlighting.MainRuleSet.Rules.Count > 1)
        {
            xmlRuleRemoved = true;
            syntaxHighlighting.MainRuleSet.Rules.RemoveAt(1);
        }

        HelpLinkText = Properties.Resources.SsmlFormatting;
        ShowHelpLink = true;

        // These handlers are attached before OnShown fills the combos, so the selections made
        // there already run them.
        textBox.TextChanged += TextBoxTextChanged;
        comboBoxLocales.SelectedIndexChanged += ComboBoxLocalesSelectedIndexChanged;
        comboBoxVoices.SelectedIndexChanged += ComboBoxVoicesSelectedIndexChanged;
        textToSpeechViewModel.ErrorPreviewing += OnErrorPreviewingVoice;

        checkboxGenerateCaptions.Checked = textToSpeechViewModel.GenerateCaptions;
        buttonCopyFromSlideNotes.Enabled = textToSpeechViewModel.HasSlideNotes;
        buttonCopyFromSlideNotes.Click += ButtonCopyFromSlideNotesClick;
        tryAiAudioButton.Click += TryAiAudioButtonClick;

        // The banner is built whatever the language state; FixControlPositions decides whether its
        // host gets any height. Both message formats take the project's display language and
        // primary language, and the casts use ?. so a null current project yields null arguments.
        var warningBanner = new WarningBanner();
        
        if (Features.AiAssistantSubscription.IsAvailable())
        {
            warningBanner.Message = string.Format(Properties.Resources.ClassicTTSUnsupportedLanguageWarning,
                ((IProjectBase)ProjectProvider.Current)?.Languages.DisplayLanguage,
                ((Publish.Player.IPlayerProject)ProjectProvider.Current)?.PrimaryLanguage);
            // Only the subscription variant gets an action, routed to the same handoff as the Try
            // AI audio button.
            warningBanner.OnAction = OnUseAiAudioClicked;
        }
        else
        {
            warningBanner.Message = string.Format(Properties.Resources.ClassicTTSUnsupportedLanguageNoAIWarning,
                ((IProjectBase)ProjectProvider.Current)?.Languages.DisplayLanguage,
                ((Publish.Player.IPlayerProject)ProjectProvider.Current)?.PrimaryLanguage);
        }
        warningHost.Child = warningBanner;
    }

    /// <summary>
    /// Adapter so the banner action reuses TryAiAudioButtonClick and its Cancel-and-close
    /// behaviour.
    /// </summary>
    private void OnUseAiAudioClicked(object sender, EventArgs e)
    {
        TryAiAudioButtonClick(sender, e);
    }

    /// <summary>
    /// Focus changes affect only the border colour; UpdateTextBoxBorder decides the precedence.
    /// </summary>
    private void OnTextBoxFocusChanged(object sender, RoutedEventArgs e)
    {
        UpdateTextBoxBorder();
    }

    /// <summary>
    /// Load the text from the ViewModel into the UI
    /// </summary>
    private void LoadViewModel()
    {
        // Setting Text raises TextChanged, which trims the text to MaxTextLength and refreshes the
        // dependent controls.
        textBox.Text = textToSpeechViewModel.SynthesizedText;

        // The display text should never say "English (United States)" when synthesized text in a project is in Spanish.
        // Make this sync up with the synthesized text lang.
        Locale locale = textToSpeechViewModel.Voice != null
            ? new Locale(textToSpeechViewModel.Voice)
            : textToSpeechViewModel.Locale;

        // Matches by Locale equality (==) against the items added in InitializeVoicesAndLocales.
        MetroComboBoxItem localeComboItem = comboBoxLocales.Items.OfType<MetroComboBoxItem>()
            .FirstOrDefault(cbi => (Locale)cbi.Object == locale);

        // The locale is selected first because its index change runs
        // ComboBoxLocalesSelectedIndexChanged, which rebuilds the voice list for that locale
        // before the voice lookup below searches it.
        comboBoxLocales.SelectedItem = localeComboItem;
        // Fallback chain: a selectable voice matching both Id and engine (the engine defaults to
        // "standard" when the view model has no voice), then one matching Id alone, then the first
        // selectable item, then the first item of any kind. A saved voice whose engine is absent
        // under this locale therefore still lands on its Id under another engine.
        comboBoxVoices.SelectedItem =
            comboBoxVoices.Items.OfType<IVoiceComboBoxItem>()
                .FirstOrDefault(i => i.CanSelect &&
                                     ((IVoice)i.Value).Id == textToSpeechViewModel.Voice?.Id &&
                                     ((IVoice)i.Value).RunningEngine == (textToSpeechViewModel.Voice?.RunningEngine ??
                                                               "standard")) ??
            comboBoxVoices.Items.OfType<IVoiceComboBoxItem>().FirstOrDefault(i =>
                i.CanSelect && ((IVoice)i.Value).Id == textToSpeechViewModel.Voice?.Id) ??
            comboBoxVoices.Items.OfType<IVoiceComboBoxItem>().FirstOrDefault(i => i.CanSelect) ??
            comboBoxVoices.Items[0];

        // Single-language projects always count as supported; for multi-language projects the
        // display language must be among the loaded locales.
        isLanguageSupported = !ProjectProvider.Current.IsMultiLanguageProject ||
                              Locale.IsSupportedLanguage(
                                  ProjectProvider.Current.Languages.DisplayLanguage,
                                  textToSpeechViewModel.Locales.ToList());

        // Second layout pass; if the flag is now false, this shows the warning banner and grows
        // the dialog.
        FixControlPositions();
    }

    /// <summary>
    /// Load the locales and voices using a modal loading notifier, and initialize the UI controls
    /// </summary>
    private bool InitializeVoicesAndLocales()
    {
        // The wait cursor covers the whole load and ends with the using block, including the early
        // false return.
        using (new WaitCursorWrapper().Show())
        {
            // Load the text-to-speech voices and locales from the service.
            if (!textToSpeechViewModel.LoadLocalesAndVoices())
            {
                return false;
            }

            // Update the UI based on the results from the ViewModel
            var locales = textToSpeechViewModel.Locales.ToList();
            // Items are added in list order, so a list index equals the combo index; the IndexOf
            // call below relies on this.
            foreach (Locale voiceLocale in locales)
            {
                comboBoxLocales.AddItem(new MetroComboBoxItem(voiceLocale, voiceLocale.Name, false));
            }

            // For a multi-language project whose display language has a matching locale, that
            // locale is preselected and written back to the view model; otherwise the first locale
            // is selected.
            if (ProjectProvider.Current.IsMultiLanguageProject &&
                Locale.IsSupportedLanguage(
                    ProjectProvider.Current.Languages.DisplayLanguage,
                    locales))
            {
                Locale supportedLocale = Locale.FromLanguage(
                    ProjectProvider.Current.Languages.DisplayLanguage, locales);
                // Because the handlers are already attached, this index change can itself run
                // ComboBoxLocalesSelectedIndexChanged, which also rebuilds the voice list.
                comboBoxLocales.SelectedIndex = locales.IndexOf(supportedLocale);
                textToSpeechViewModel.Locale = supportedLocale;
            }
            else
            {
                comboBoxLocales.SelectedIndex = 0;
            }

            // Called explicitly so the voice list is filled even when setting SelectedIndex raised
            // no change event.
            UpdateVoicesCombo();

            // Runs before LoadViewModel sets isLanguageSupported, so at this point only the
            // locale's preview support matters.
            UpdatePreviewButton();

            return true;
        }
    }

    /// <summary>
    /// Fill the voices combo box with the voices of the current locale, grouped by engine
    /// </summary>
    private void UpdateVoicesCombo()
    {
        //Remove all current voices from the combo
        comboBoxVoices.ClearItems();

        // Determine the current locale
        Locale currentLocale = (Locale)((MetroComboBoxItem)comboBoxLocales.SelectedItem).Object;


        //Add new items
        foreach (var grouping in textToSpeechViewModel[currentLocale].Where(item=>!string.IsNullOrEmpty(item.RunningEngine)).GroupBy(item => item.RunningEngine).OrderBy(group=>group.Key))
        {
            // Voices with an empty running engine are filtered out, and the rest are grouped by
            // engine in key order; each group gets a title row followed by its voices. For
            // example, voices with engines neural, standard, neural give: neural title, two
            // voices, standard title, one voice.
            var title = Voice.GetEngineTitle(grouping.Key);
            comboBoxVoices.AddItem(new VoiceComboBoxTitleItem() {Title = title});

            foreach (var voice in grouping)
            {
                comboBoxVoices.AddItem(new VoiceComboBoxItem(voice));
            }
        }

        // Set the selected voice to the configured default for this locale
        IVoice defaultVoice = textToSpeechViewModel.GetDefaultVoice(currentLocale);

        // Only VoiceComboBoxItem entries are searched, so a title row is never chosen here; if
        // nothing equals the stored default, FirstOrDefault gives null and that is assigned.
        VoiceComboBoxItem defaultVoiceItem = comboBoxVoices.Items.OfType<VoiceComboBoxItem>().FirstOrDefault(cbi => defaultVoice.Equals((IVoice)cbi.Value));
            
        comboBoxVoices.SelectedItem = defaultVoiceItem;
    }

    private void UpdatePreviewButton()
    {
        Locale currentLocale = (Locale)((MetroComboBoxItem)comboBoxLocales.SelectedItem).Object;
        // Preview needs both a supported project language and a locale that reports preview
        // support.
        buttonPreviewVoice.Enabled = isLanguageSupported && currentLocale.HasPreview();
    }

    private void FixControlPositions()
    {
        // When shown, the warning area is 1086 by 56; when hidden, it is zero-sized, so
        // contentPanel starts at the top.
        var warningHeight = new Size(1086, 56);
        if (isLanguageSupported)
        {
            warningHost.Size = new Size(0, 0);
        }
        else
        {
            warningHost.Size = warningHeight;
            // Grows the dialog by the banner's 56 to make room for it above the content panel.
            Height += warningHeight.Height;
        }

        contentPanel.Top = warningHost.Bottom;
        // The content fills the gap between the banner and the bottom button panel.
        contentPanel.Height = bottomPanel.Top - contentPanel.Top;

        // Vertically centres the preview label and the captions checkbox on the voices combo.
        int yOffsetForCenterOfVoices = comboBoxVoices.Bounds.Center().Y;
        labelPreviewVoice.Top = yOffsetForCenterOfVoices - labelPreviewVoice.Height / 2;
        checkboxGenerateCaptions.Top = yOffsetForCenterOfVoices - checkboxGenerateCaptions.Height / 2;

        labelTypeOrPasteScript.AutoSize = true;
        // The prompt, the "or" label and the copy button are centred horizontally in the text
        // entry panel and stacked 15 pixels apart; AutoSize is set first so each Width is measured
        // before use.
        labelTypeOrPasteScript.Left = panelTextEntry.Bounds.Center().X - labelTypeOrPasteScript.Width / 2;

        labelOr.AutoSize = true;
        labelOr.Top = labelTypeOrPasteScript.Bottom + 15;
        labelOr.Left = panelTextEntry.Bounds.Center().X - labelOr.Width / 2;

        buttonCopyFromSlideNotes.AutoSize = true;
        buttonCopyFromSlideNotes.Left = panelTextEntry.Bounds.Center().X - buttonCopyFromSlideNotes.Width / 2;
        buttonCopyFromSlideNotes.Top = labelOr.Bottom + 15;

        int tryAiButtonWidth = tryAiAudioButton.Width;
        int tryAiLabelWidth = tryAiAudioLabel.Width;
        // Centres the AI button and its label as one row: the width left after the two controls
        // and a 5 pixel gap is halved. For example, the 1041 wide host with a 120 wide button and
        // a 300 wide label gives (1041 - 120 - 300 - 5) / 2 = 308, so the label sits at 308 + 120
        // + 5 = 433.
        int halfOfLeftoverWidthBetweenAIButtonAndTextBoxWidth = (textBoxHost.Width - tryAiButtonWidth - tryAiLabelWidth - 5) / 2;

        // The row sits 15 pixels below the editor host, and the label is lowered a further 7.
        int tryAiY = panelTextEntry.Location.Y + textBoxHost.Height + 15;

        tryAiAudioButton.Location = new Point(halfOfLeftoverWidthBetweenAIButtonAndTextBoxWidth, tryAiY);
        tryAiAudioLabel.Location =
            new Point(halfOfLeftoverWidthBetweenAIButtonAndTextBoxWidth + tryAiButtonWidth + 5, tryAiY + 7);

        // Without the subscription, the AI row is hidden and the editor host goes from the 318 set
        // in InitializeComponent to 358.
        if (!Features.AiAssistantSubscription.IsAvailable())
        {
            tryAiAudioButton.Visible = false;
            tryAiAudioLabel.Visible = false;
            textBoxHost.Height = 358;
        }
        
    }

    private void UpdateCopySlideNotesControlsVisibility()
    {
        // The prompt and copy-from-notes controls sit in the text entry panel and are shown only
        // while the editor is empty.
        bool valueItemIsEmpty = string.IsNullOrEmpty(textBox.Text);

        labelTypeOrPasteScript.Visible = valueItemIsEmpty;
        labelOr.Visible = valueItemIsEmpty;
        buttonCopyFromSlideNotes.Visible = valueItemIsEmpty;
    }

    private void UpdateGenerateButtonEnabled()
    {
        // Insert needs a supported language, non-empty text, and text within the length that
        // SsmlHelper accepts.
        buttonInsert.Enabled = isLanguageSupported && !string.IsNullOrEmpty(textBox.Text) && !SsmlHelper.IsTextLengthExceeded(textBox.Text);
    }

    private void UpdateSyntaxHighlighting()
    {
        // Highlighting is applied only when the text opts in to SSML; plain scripts render without
        // colouring.
        textBox.SyntaxHighlighting = SsmlHelper.OptedInToSsml(textBox.Text) ? syntaxHighlighting : null;
    }

    private void UpdateTextBoxBorder()
    {
        // Over-length text shows red whatever the focus; otherwise the focused or unfocused style
        // colour is used.
        if (SsmlHelper.IsTextLengthExceeded(textBox.Text))
        {
            textBox.BorderBrush = System.Windows.Media.Brushes.Red;
        }
        else if (textBox.IsKeyboardFocusWithin)
        {
            textBox.BorderBrush = styleResources.TextBoxBorderColorFocused;
        }
        else
        {
            textBox.BorderBrush = styleResources.TextBoxBorderColor;
        }
    }

    private void InsertButtonClick(object sender, EventArgs args)
    {
        IVoice voice = (IVoice)((IVoiceComboBoxItem)comboBoxVoices.SelectedItem).Value;
        string text = textBox.Text;

        // Synthesis runs only when the text, voice Id or running engine changed, captions are
        // newly requested, or the stored voice's recorded engine differs from the selected running
        // engine. Otherwise the dialog closes with OK and the view model is left untouched. For
        // example, unticking captions while keeping the same text and voice passes none of these
        // tests.
        if (textToSpeechViewModel.SynthesizedText != text ||
            textToSpeechViewModel.Voice?.Id != voice.Id ||
            textToSpeechViewModel.Voice?.RunningEngine != voice.RunningEngine ||
            (!textToSpeechViewModel.GenerateCaptions && checkboxGenerateCaptions.Checked) ||
            textToSpeechViewModel.Voice?.RecordedEngine != voice.RunningEngine)
        {
            // Analytics for the progress dialog: TotalTextLength counts the raw text, while
            // BilledTextLength counts what remains after SsmlHelper strips the markup.
            SsmlAnalyticsData ssmlAnalyticsData = new SsmlAnalyticsData()
            {
                ShouldTrack = SsmlHelper.OptedInToSsml(text),
                LanguageCode = voice.LanguageCode,
                VoiceName = voice.Name,
                Engine = voice.RunningEngine,
                TotalTextLength = text.Length,
                BilledTextLength = SsmlHelper.StripSsml(text, false).Length,
                SerializedTagUsages = SsmlHelper.GetSerializedTagUsages(text),
            };

            SpeechSynthesizer speechSynthesizer = new SpeechSynthesizer(textToSpeech, voice.RunningEngine, voice.Id, text);

            using (new WaitCursorWrapper().Show())
            using (SynthesizeSpeechProgressDialog dlg = new SynthesizeSpeechProgressDialog(speechSynthesizer, ssmlAnalyticsData))
            {
                // Cancelling the progress dialog leaves this dialog open and commits nothing.
                if (dlg.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }
            }

            // The commit receives a new Voice built from the selection, together with the
            // synthesizer's audio file, captions file and word timings.
            var newVoice = new Voice(voice);

            textToSpeechViewModel.Commit(text, newVoice, speechSynthesizer.AudioFile, speechSynthesizer.CaptionsFile,
                checkboxGenerateCaptions.Checked, speechSynthesizer.WordTimings);
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Static because it uses no dialog state; it only reports the name of the failing voice.
    /// </summary>
    private static void OnErrorPreviewingVoice(object sender, VoicePreviewErrorArgs args)
    {
        MessageBoxEx.Show(string.Format(Properties.Resources.ErrorDownloadingVoiceMessageFormat, args.Voice.Name),
            Properties.Resources.ErrorPreviewingVoiceTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Handle the event for when the text in the textboxAvalonEdit changed
    /// </summary>
    /// <param name="sender">The textboxAvalonEdit that raised the event.</param>
    /// <param name="args">The event arguments</param>
    private void TextBoxTextChanged(object sender, EventArgs args)
    {
        // A null document counts as length zero.
        int length = textBox.Document?.TextLength ?? 0;
        
        // Trims the tail instead of rejecting the edit: a paste that brings the length to 10250
        // removes 250 characters starting at offset 10000.
        if (length > MaxTextLength)
        {
            textBox.Document.Remove(MaxTextLength, length - MaxTextLength);
        }

        // All four refreshes read the trimmed text.
        UpdateCopySlideNotesControlsVisibility();
        UpdateGenerateButtonEnabled();
        UpdateSyntaxHighlighting();
        UpdateTextBoxBorder();
    }

    /// <summary>
    /// Handle the event for when the selected combo-box item is changed
    /// </summary>
    /// <param name="sender">The combo box that raised the event.</param>
    /// <param name="eventArgs">The event arguments</param>
    private void ComboBoxLocalesSelectedIndexChanged(object sender, EventArgs eventArgs)
    {
        // A running preview is stopped before the voice list it came from is replaced.
        textToSpeechViewModel.StopVoicePreview();

        //Load voices into other combobox based on the current locale
        UpdateVoicesCombo();
            
        UpdatePreviewButton();
    }

    /// <summary>
    /// Handle the event for when the selected combo-box item is changed
    /// </summary>
    /// <param name="sender">The combo box that raised the event.</param>
    /// <param name="eventArgs">The event arguments</param>
    private void ComboBoxVoicesSelectedIndexChanged(object sender, EventArgs eventArgs)
    {
        // Stops any preview before the new selection is stored as this locale's default.
        textToSpeechViewModel.StopVoicePreview();

        // Determine the current locale
        Locale currentLocale = (Locale)((MetroComboBoxItem)comboBoxLocales.SelectedItem).Object;
        
        // Dependent on the current locale, store the voice in the viewmodel for the given locale.
        textToSpeechViewModel.SetDefaultVoice(currentLocale, (IVoice)((IVoiceComboBoxItem)comboBoxVoices.SelectedItem).Value);

        // Generative AI recordings don't have captions
        checkboxGenerateCaptions.Enabled =
            ((IVoice)((IVoiceComboBoxItem)comboBoxVoices.SelectedItem).Value)?.RunningEngine != "generative";
        // The info icon and its tooltip appear exactly when the captions checkbox is disabled.
        learnMoreImage.Visible = !checkboxGenerateCaptions.Enabled;
    }

    /// <summary>
    /// Previews a new Voice built from the selection; failures come back through the
    /// ErrorPreviewing event.
    /// </summary>
    private void ButtonPreviewVoiceClick(object sender, EventArgs eventArgs)
    {
        // Try to start playback of the given voice in the ViewModel
        textToSpeechViewModel.StartVoicePreview(new Voice((IVoice)((IVoiceComboBoxItem)comboBoxVoices.SelectedItem).Value));
    }

    private void ButtonCopyFromSlideNotesClick(object sender, EventArgs eventArgs)
    {
        // Setting Text goes through TextBoxTextChanged, so the notes are trimmed to MaxTextLength
        // and the prompt controls hide.
        textBox.Text = textToSpeechViewModel.LoadSlideNotes();
    }

    private void TryAiAudioButtonClick(object sender, EventArgs eventArgs)
    {
        // Hands the script, with SSML stripped, and the captions choice to the view model, then
        // closes with Cancel, so Commit is never called on this path.
        textToSpeechViewModel.GenerationData = new AiAudioTtsGenerationData(
            SsmlHelper.StripSsml(textBox.Text, true),
            checkboxGenerateCaptions.Checked);

        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void OnContextMenuOpening(object sender, ContextMenuEventArgs args)
    {
        // Each item is enabled from the current editor and clipboard state every time the menu
        // opens.
        undoMenuItem.IsEnabled = textBox.CanUndo;
        cutMenuItem.IsEnabled = textBox.SelectionLength > 0;
        copyMenuItem.IsEnabled = textBox.SelectionLength > 0;
        pasteMenuItem.IsEnabled = System.Windows.Forms.Clipboard.ContainsText();
        deleteMenuItem.IsEnabled = textBox.SelectionLength > 0;
        selectAllMenuItem.IsEnabled = textBox.Text?.Length > 0;
    }

    private void OnUndoMenuItemClick(object sender, EventArgs e)
    {
        if (textBox.CanUndo)
        {
            textBox.Undo();
        }
    }

    private void OnCutMenuItemClick(object sender, EventArgs e)
    {
        textBox.Cut();
    }

    private void OnCopyMenuItemClick(object sender, EventArgs e)
    {
        textBox.Copy();
    }

    private void OnPasteMenuItemClick(object sender, EventArgs e)
    {
        textBox.Paste();
    }

    private void OnDeleteMenuItemClick(object sender, EventArgs e)
    {
        // Replacing the selection with an empty string deletes it without touching the clipboard.
        textBox.SelectedText = string.Empty;
    }

    private void OnSelectAllMenuItemClick(object sender, EventArgs e)
    {
        textBox.SelectAll();
    }

    #endregion

    #region Designer

    /// <summary>
    /// Layout is suspended on the panels and the form while children are added, then resumed and
    /// applied once by PerformLayout. The editor style turns on word wrap and XML highlighting,
    /// which Initialize later captures. Menu headers come from the ResourceStrings keys. The
    /// tooltip is set only when generative voices are available. Each SetChildIndex(x, 0) moves a
    /// control to the front of the z-order, so the last call wins.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        var resourceManager = new ComponentResourceManager(typeof(TextToSpeechDialog));
        textBoxHost = new ElementHost();
        textBox = new TextEditor();
        buttonInsert = new MetroButton();
        comboBoxLocales = new MetroComboBox();
        buttonPreviewVoice = new MediaMetroButton();
        labelPreviewVoice = new MetroLabel();
        panelTextEntry = new System.Windows.Forms.Panel();
        buttonCopyFromSlideNotes = new MetroButton();
        labelOr = new MetroLabel();
        labelTypeOrPasteScript = new MetroLabel();
        checkboxGenerateCaptions = new MetroCheckBox();
        comboBoxVoices = new VoicesComboBox();
        contentPanel = new System.Windows.Forms.Panel();
        warningHost = new ElementHost();
        contentPanel.SuspendLayout();
        bottomPanel.SuspendLayout();
        panelTextEntry.SuspendLayout();
        SuspendLayout();

        // bottomPanel
        resourceManager.ApplyResources(bottomPanel, "bottomPanel");
        bottomPanel.Controls.Add(buttonInsert);
        bottomPanel.Controls.SetChildIndex(learnMoreLabel, 0);
        bottomPanel.Controls.SetChildIndex(okButton, 0);
        bottomPanel.Controls.SetChildIndex(cancelButton, 0);
        bottomPanel.Controls.SetChildIndex(buttonInsert, 0);

        // cancelButton
        resourceManager.ApplyResources(cancelButton, "cancelButton");

        // okButton
        resourceManager.ApplyResources(okButton, "okButton");

        // learnMoreLabel
        resourceManager.ApplyResources(learnMoreLabel, "learnMoreLabel");

        // textBoxHost
        textBoxHost.Location = new Point(0, 0);
        textBoxHost.Name = "textBoxHost";
        textBoxHost.Size = new Size(1041, 318);
        textBoxHost.TabIndex = 7;
        textBoxHost.Child = textBox;

        // textBox
        styleResources = new StorylineStyleResources();
        var textBoxStyle = new Style(typeof(TextEditor));
        textBoxStyle.Setters.Add(new Setter(TextEditor.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto));
        textBoxStyle.Setters.Add(new Setter(TextEditor.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden));
        textBoxStyle.Setters.Add(new Setter(TextEditor.WordWrapProperty, true));
        textBoxStyle.Setters.Add(new Setter(System.Windows.Controls.Control.BorderThicknessProperty, new Thickness(1d)));
        textBoxStyle.Setters.Add(new Setter(System.Windows.Controls.Control.BorderBrushProperty, styleResources.TextBoxBorderColor));
        textBoxStyle.Setters.Add(new Setter(System.Windows.Controls.Control.PaddingProperty, new Thickness(2d)));
        textBoxStyle.Setters.Add(new Setter(TextEditor.SyntaxHighlightingProperty,
            new HighlightingDefinitionTypeConverter().ConvertFrom("XML")));
        textBox.Style = textBoxStyle;
        textBox.Name = "textBox";

        // contextMenu
        contextMenu = new System.Windows.Controls.ContextMenu();
        undoMenuItem = new System.Windows.Controls.MenuItem
        {
            Header = resourceManager.GetString(ResourceStrings.Undo, CultureInfo.CurrentCulture)
        };
        cutMenuItem = new System.Windows.Controls.MenuItem
        {
            Header = resourceManager.GetString(ResourceStrings.Cut, CultureInfo.CurrentCulture)
        };
        copyMenuItem = new System.Windows.Controls.MenuItem
        {
            Header = resourceManager.GetString(ResourceStrings.Copy, CultureInfo.CurrentCulture)
        };
        pasteMenuItem = new System.Windows.Controls.MenuItem
        {
            Header = resourceManager.GetString(ResourceStrings.Paste, CultureInfo.CurrentCulture)
        };
        deleteMenuItem = new System.Windows.Controls.MenuItem
        {
            Header = resourceManager.GetString(ResourceStrings.Delete, CultureInfo.CurrentCulture)
        };
        selectAllMenuItem = new System.Windows.Controls.MenuItem
        {
            Header = resourceManager.GetString(ResourceStrings.SelectAll, CultureInfo.CurrentCulture)
        };
        contextMenu.Items.Add(undoMenuItem);
        contextMenu.Items.Add(new Separator());
        contextMenu.Items.Add(cutMenuItem);
        contextMenu.Items.Add(copyMenuItem);
        contextMenu.Items.Add(pasteMenuItem);
        contextMenu.Items.Add(deleteMenuItem);
        contextMenu.Items.Add(new Separator());
        contextMenu.Items.Add(selectAllMenuItem);

        // tryAiAudioButton
        tryAiAudioButton = new AiMetroButton();
        tryAiAudioButton.Image = StockResources.GetImage(StockImages.AiSparkle);
        tryAiAudioButton.Text = Properties.Resources.TryAiAudioButtonText;

        // tryAiAudioLabel
        tryAiAudioLabel = new MetroLabel();
        tryAiAudioLabel.Text = Properties.Resources.TryAiAudioMessage;
        tryAiAudioLabel.AutoSize = true;

        // buttonInsert
        resourceManager.ApplyResources(buttonInsert, "buttonInsert");
        buttonInsert.Name = "buttonInsert";

        // comboBoxLocales
        resourceManager.ApplyResources(comboBoxLocales, "comboBoxLocales");
        comboBoxLocales.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxLocales.FormattingEnabled = true;
        comboBoxLocales.Name = "comboBoxLocales";

        // buttonPreviewVoice
        resourceManager.ApplyResources(buttonPreviewVoice, "buttonPreviewVoice");
        buttonPreviewVoice.Name = "buttonPreviewVoice";

        // labelPreviewVoice
        resourceManager.ApplyResources(labelPreviewVoice, "labelPreviewVoice");
        labelPreviewVoice.LabelType = MetroLabelType.Secondary;
        labelPreviewVoice.Name = "labelPreviewVoice";

        // panelTextEntry
        resourceManager.ApplyResources(panelTextEntry, "panelTextEntry");
        panelTextEntry.Controls.Add(buttonCopyFromSlideNotes);
        panelTextEntry.Controls.Add(labelOr);
        panelTextEntry.Controls.Add(labelTypeOrPasteScript);
        panelTextEntry.Controls.Add(textBoxHost);
        panelTextEntry.Name = "panelTextEntry";

        // buttonCopyFromSlideNotes
        resourceManager.ApplyResources(buttonCopyFromSlideNotes, "buttonCopyFromSlideNotes");
        buttonCopyFromSlideNotes.Name = "buttonCopyFromSlideNotes";

        // labelOr
        resourceManager.ApplyResources(labelOr, "labelOr");
        labelOr.LabelType = MetroLabelType.Secondary;
        labelOr.Name = "labelOr";

        // labelTypeOrPasteScript
        resourceManager.ApplyResources(labelTypeOrPasteScript, "labelTypeOrPasteScript");
        labelTypeOrPasteScript.LabelType = MetroLabelType.Secondary;
        labelTypeOrPasteScript.Name = "labelTypeOrPasteScript";

        // checkboxGenerateCaptions
        resourceManager.ApplyResources(checkboxGenerateCaptions, "checkboxGenerateCaptions");
        checkboxGenerateCaptions.Name = "checkboxGenerateCaptions";
        checkboxGenerateCaptions.WordWrap = false;

        // comboBoxVoices
        resourceManager.ApplyResources(comboBoxVoices, "comboBoxVoices");
        comboBoxVoices.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxVoices.FormattingEnabled = true;
        comboBoxVoices.Name = "comboBoxVoices";

        // learnMoreImage
        learnMoreImage = new System.Windows.Forms.PictureBox();
        learnMoreImage.Image = ImagingHelper.TintBitmap(Zaldaren.Windows.Forms.Properties.Resources.LearnMoreIcon,
            System.Drawing.Color.DarkGray);
        learnMoreImage.Size = new Size(24, 24);
        learnMoreImage.Location = new Point(840, 25);

        // toolTip
        toolTip = new System.Windows.Forms.ToolTip(components);
        if (Features.TextToSpeechGenerativeVoices.IsAvailable())
        {
            toolTip.SetToolTip(learnMoreImage,
                "Closed caption generation is only supported for neural and standard voices.");
        }

        // contentPanel
        resourceManager.ApplyResources(contentPanel, "contentPanel");
        AcceptButton = buttonInsert;
        contentPanel.Controls.Add(checkboxGenerateCaptions);
        contentPanel.Controls.Add(panelTextEntry);
        contentPanel.Controls.Add(labelPreviewVoice);
        contentPanel.Controls.Add(buttonPreviewVoice);
        contentPanel.Controls.Add(comboBoxLocales);
        contentPanel.Controls.Add(comboBoxVoices);
        contentPanel.Controls.Add(learnMoreImage);
        contentPanel.Controls.Add(tryAiAudioButton);
        contentPanel.Controls.Add(tryAiAudioLabel);
        contentPanel.Name = "contentPanel";
        contentPanel.Controls.SetChildIndex(comboBoxVoices, 0);
        contentPanel.Controls.SetChildIndex(comboBoxLocales, 0);
        contentPanel.Controls.SetChildIndex(buttonPreviewVoice, 0);
        contentPanel.Controls.SetChildIndex(labelPreviewVoice, 0);
        contentPanel.Controls.SetChildIndex(panelTextEntry, 0);
        contentPanel.Controls.SetChildIndex(checkboxGenerateCaptions, 0);
        contentPanel.Controls.SetChildIndex(tryAiAudioButton, 0);
        contentPanel.Controls.SetChildIndex(tryAiAudioLabel, 0);

        // TextToSpeechDialog
        resourceManager.ApplyResources(this, "$this");
        contentPanel.Width = Width;
        Controls.Add(warningHost);
        Controls.Add(contentPanel);
        Name = "TextToSpeechDialog";
        Controls.SetChildIndex(bottomPanel, 0);
        Controls.SetChildIndex(contentPanel, 0);
        bottomPanel.ResumeLayout(false);
        panelTextEntry.ResumeLayout(false);
        contentPanel.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

}
