/*
 * Implements editor commands and the shared base they inherit from. BaseCommand exposes the main
 * form, slide view, timeline and current project through accessors that tolerate a missing main
 * form. It also provides view-mode predicates that each command's OnUpdate uses to set Visible and
 * Enabled. The z-order commands act on ProjectProvider.CurrentSlideBase. The picture and audio
 * replacement commands follow one sequence: reset the slide view, pick a target from a context
 * object or the ribbon formatter, open a named undo group, await a subclass hook, and then apply
 * the change inside that group. The context-menu commands assemble lists of other registered
 * commands as sub-commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Resources;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View;
using Zaldaren.Design.Ai.AltText;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Timeline.Presenter;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.History;
using Zaldaren.Undo;
using Zaldaren.Windows;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Derived commands read editor state through these static accessors instead of reaching into the
/// main form themselves.
/// </summary>
public abstract class BaseCommand : UICommandBase
{
    /// <summary>
    /// Returns 0 when there is no main form, and a set is silently dropped in that case. The
    /// predicates below compare this value with 2, 3, 11 and 12.
    /// </summary>
    public static int View
    {
        get
        {
            return MainForm == null ? 0 : MainForm.View;
        }
        set
        {
            if (MainForm != null)
                MainForm.View = value;
        }
    }

    public static MainForm MainForm
    {
        // The as-cast yields null when the base form is not a MainForm, so every accessor built on
        // MainForm also yields null rather than throwing.
        get { return MainFormBase as MainForm; }
    }

    public static TimelineTable TimelineTable
    {
        // Only MainForm is null-checked, so the chain from SlideView to TimelineTable must be
        // fully populated whenever a main form exists.
        get { return MainForm == null ? null : MainForm.SlideView.Timeline.View.TimelineTable; }
    }

    public static SlideView SlideView
    {
        get { return MainForm?.SlideView; }
    }

    /// <summary>
    /// Tells the commands that wait for selection changes to update, for example after an undo
    /// step that replaced selected shapes.
    /// </summary>
    protected static void NotifyShapeSelectionChanged() => Command.NotifyShapeSelectionChanged();

    /// <summary>The program's command of the given class (see <see cref="Command"/>).</summary>
    protected static T GetCommand<T>() => Command.GetCommand<T>();

    /// <summary>
    /// Lookup by registered name, used where a command is referred to by string, such as
    /// "ChangeAudioFromMediaLibrary".
    /// </summary>
    protected static Zaldaren.Windows.Forms.ICommand GetCommand(string name) => Command.GetCommand(name);

    protected static void ShowAiAvatarGenerationInProgressIfNeeded() => Command.ShowAiAvatarGenerationInProgressIfNeeded();

    /// <summary>Saves the current project before it is closed or replaced (see <see cref="Command.Save"/>).</summary>
    protected static bool Save(bool prompt) => Command.Save(prompt);

    /// <summary>
    /// Does nothing when no slide view is available.
    /// </summary>
    protected void CancelPreview()
    {
        SlideView?.CancelPreview();
    }

    /// <summary>
    /// Adds project details to the analytics properties from the base. A single-language project
    /// contributes only its project-id. A multi-language project adds five more keys, and either
    /// language name becomes null when Languages is null.
    /// </summary>
    protected override IDictionary<string, object> CreateBeginAnalyticsProperties()
    {
        IDictionary<string, object> properties = base.CreateBeginAnalyticsProperties();

        if (Project != null)
        {
            properties.Add("project-id", Project.Guid.ToString());

            if (Project.IsMultiLanguageProject)
            {
                properties.Add("project-is-multilanguage", true);
                properties.Add("project-display-language", Project.Languages?.DisplayLanguage.Name);
                properties.Add("project-primary-language", Project.Languages?.PrimaryLanguage.Name);
                properties.Add("localization-project-id", Project.LocalizationProjectId);
                properties.Add("is-localization-demo-file", Project.IsLocalizationDemoFile);
            }
        }

        return properties;
    }

    public static TimelinePresenter Timeline
    {
        // Null when no slide view exists, so callers must check before using the presenter.
        get { return SlideView == null ? null : SlideView.Timeline; }
    }

    public static IPreviewView PreviewView
    {
        get { return MainForm?.PreviewView; }
    }

    public static Stage Stage
    {
        get { return MainForm == null ? null : MainForm.Stage; }
    }

    public static Zaldaren.Windows.Forms.IZoomControl ProjectView
    {
        get { return MainForm == null ? null : MainForm.ProjectView; }
    }

    /// <summary>
    /// Reads the static current project file, so every command sees the same project.
    /// </summary>
    public static ProjectFile ProjectFile
    {
        get { return Zaldaren.Design.ProjectFile.Current; }
    }

    public static IProject Project
    {
        // Null when no project file is open.
        get { return ProjectFile?.Project; }
    }

    /// <summary>
    /// Converts between the ProjectEvent enum and the uint the base class stores in UpdateEvents;
    /// each setter and getter round-trips through that cast.
    /// </summary>
    protected ProjectEvent Events
    {
        get { return (ProjectEvent)base.UpdateEvents; }
        set { base.UpdateEvents = (uint)value; }
    }
    public static bool HasProject
    {
        get
        {
            // Checks ProjectProvider.Current, not ProjectFile, so this can differ from Project
            // being non-null.
            return ProjectProvider.Current != null;
        }
    }

    public static bool EditingShapeState
    {
        // True in view 11 or 12 only while a shape state is current.
        get { return (View == 11 || View == 12) && ProjectProvider.CurrentShapeState != null; }
    }

    public static bool EditingSlideDraw
    {
        // Limited to view 11; a slide draw makes EditingSlide false, so the two predicates never
        // both hold.
        get { return View == 11 && ProjectProvider.CurrentSlideBase is IPlayerSlideDraw; }
    }

    public static bool EditingSlide
    {
        // Requires view 11 or 12, a current slide that is not a slide draw, and the project file
        // allowing slide edits. The z-order and text checks below depend on it.
        get { return (View == 11 || View == 12) && ProjectProvider.CurrentSlideBase != null && ProjectProvider.CurrentSlideBase is not IPlayerSlideDraw && Zaldaren.Design.ProjectFile.CanEditSlide; }
    }

    public static bool EditingProject
    {
        get { return View == 2; }
    }

    public static bool PreviewingProject
    {
        get { return View == 3; }
    }

    internal static bool IsThreeSixtyDegreeMediaEditorOpen
    {
        // True while the 360-degree media editor object exists on the slide view, whether or not
        // it is shown.
        get { return MainForm?.SlideView?.ThreeSixtyDegreeMediaEditor != null; }
    }

    protected static bool EditingText
    {
        // Short-circuiting keeps the in-place editor from being read unless a slide is being
        // edited.
        get { return EditingSlide && SlideView.InplaceEditor.Control.Control.Visible; }
    }

    protected static bool SlideFocused
    {
        // A missing slide view counts as focused, so the result then depends only on EditingSlide.
        get { return EditingSlide && (SlideView == null || SlideView.IsFocused); }
    }
}

[Command("BringForward")]
public class BringForwardCommand : BaseCommand
{
    /// <summary>
    /// Shortcut value 0 is WinForms' Shortcut.None, so no key is bound.
    /// </summary>
    internal BringForwardCommand()
    {
        this.Shortcut = (Shortcut)0;
        this.Image = StockResources.GetSharedImage(StockImages.BringForward);
    }

    public override string Text =>
        Zaldaren.Design.Properties.Resources.BringForwardCommandText;

    public override string ToolTipTitle =>
        string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // Execute repeats the EditingSlide check so that an invocation while the command is
        // disabled changes nothing.
        if (BaseCommand.EditingSlide)
        {
            ProjectProvider.CurrentSlideBase.Shapes.BringForward();
        }
    }

    protected override void OnUpdate()
    {
        // Always shown; enabled only while editing a slide with at least one selected shape.
        this.Visible = true;
        this.Enabled = BaseCommand.EditingSlide && ProjectProvider.CurrentSlideBase.Shapes.Selected.Count > 0;
    }
}

[Command("BringForwardOrFront")]
public class BringForwardOrFrontCommand : BaseCommand
{
    /// <summary>
    /// The protected constructor means this class is only created through a subclass.
    /// </summary>
    protected BringForwardOrFrontCommand()
    {
        this.Shortcut = (Shortcut)0;
        this.Image = StockResources.GetSharedImage(StockImages.BringToFront);
    }

    public override string Text =>
        Zaldaren.Design.Properties.Resources.BringForwardOrFrontCommandText;

    public override string ToolTipTitle =>
        string.Empty;

    protected override void OnExecute(params object[] values)
    {
        if (BaseCommand.EditingSlide)
        {
            // Moves the selection to the front, the same call that BringToFrontCommand makes.
            ProjectProvider.CurrentSlideBase.Shapes.BringToFront();
        }
    }

    protected override void OnUpdate()
    {
        // Visibility comes from the formatter's z-order permission instead of the selection count,
        // and Enabled mirrors it, so the command is either fully available or hidden.
        this.Visible = ProjectProvider.CurrentSlideBase != null && UI.Ribbon.FormatterContext.CanChangeZOrder;
        this.Enabled = this.Visible;
    }
}

[Command("BringToFront")]
public sealed class BringToFrontCommand : BaseCommand
{
    internal BringToFrontCommand()
    {
        this.Shortcut = (Shortcut)0;
        this.Image = StockResources.GetSharedImage(StockImages.BringToFront);
    }

    public override string Text =>
        Zaldaren.Design.Properties.Resources.BringToFrontCommandText;

    public override string ToolTipTitle =>
        Zaldaren.Resources.Properties.Resources.BringToFrontToolTip;

    protected override void OnExecute(params object[] values)
    {
        if (BaseCommand.EditingSlide)
        {
            ProjectProvider.CurrentSlideBase.Shapes.BringToFront();
        }
    }

    protected override void OnUpdate()
    {
        // Stays visible even when disabled, unlike BringForwardOrFrontCommand, which hides.
        this.Visible = true;
        this.Enabled = BaseCommand.EditingSlide && ProjectProvider.CurrentSlideBase.Shapes.Selected.Count > 0;
    }
}

public sealed class CancelThreeSixtyDegreeMediaEditCommand : BaseCommand
{
    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// The order matters: hide the editor, tear it down, then roll back the long-running undo
    /// grouping so edits made in the editor are discarded. WaitCursor is disposed when the method
    /// returns.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
        using var _ = new WaitCursor();
        SlideView.ThreeSixtyDegreeMediaEditor.Hide();
        MainForm.SlideView.TeardownThreeSixtyDegreeMediaEditor();
        UI.Ribbon.FormatterContext.RollbackLongRunningUndoGrouping();
    }

    /// <summary>
    /// Leaves Visible and Enabled unchanged.
    /// </summary>
    protected override void OnUpdate()
    {
    }
}



public abstract class ChangeablePictureCommand : AsyncBaseCommand
{
    public override string ToolTipTitle =>
        string.Empty;

    protected ChangeablePictureCommand()
    {
        // Events is set to ProjectEvent.None for every picture command.
        Events = ProjectEvent.None;
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Resets the slide view before the target is read, using the null-conditional to skip this
        // when no slide view exists.
        BaseCommand.SlideView?.Reset();

        // A picture from ChangeablePictureContext wins; otherwise the formatter's picture is used
        // only if it implements IChangePicture.
        IChangePicture? pictureToChange = ChangeablePictureContext.ChangeablePicture ?? UI.Ribbon.FormatterContext.Picture as IChangePicture;

        if (pictureToChange == null)
            return;

        // The subclass supplies the undo group's name. The picture is added before the change so
        // the group can restore its prior state.
        using (IUndoGroup _ = UndoManager.BeginUndoGrouping(TransactionName))
        {
            _.Add(pictureToChange as IHistoryData);

            // ConfigureAwait(true) resumes on the captured context, the UI thread in WinForms,
            // which the following UI calls need.
            await ChangePictureAsync(pictureToChange)
                .ConfigureAwait(true);

            // Runs while the undo group is still open, after the subclass has finished replacing
            // the picture.
            DispatchAiAltTextSuggestions(pictureToChange);
        }
    }

    /// <summary>
    /// Picture replacement produces a new asset but keeps the shape, so alt text suggestions
    /// are requested again for the new asset.
    /// </summary>
    private static void DispatchAiAltTextSuggestions(IChangePicture pictureToChange)
    {
        var asset = pictureToChange.Asset;
        // No suggestions are requested when the replacement left no asset.
        if (asset == null)
            return;

        // Existing suggestions are removed only when the picture is also a shape. The new asset is
        // then announced as a single-item list tagged with this class's name.
        if (pictureToChange is IShape shape)
        {
            Autofac.ResolutionExtensions.Resolve<IAiAltTextSuggestions>(
                    Zaldaren.Configuration.ContainerFactoryBase.Container)
                .TryRemove(shape, false, true);
        }

        Zaldaren.ApplicationDispatcher.Messages.Dispatch(
            new AssetMessages.AssetsRequiringAltTextAdded(
                new List<IAsset> { asset },
                nameof(ChangeablePictureCommand),
                true));
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// Subclasses name the undo transaction shown to the user.
    /// </summary>
    protected abstract string TransactionName { get; }

    /// <summary>
    /// Performs the actual replacement while the undo group is open.
    /// </summary>
    protected abstract Task ChangePictureAsync(IChangePicture pictureToChange);
}

/// <summary>
/// Base class for commands that change Audio (sound or video).
/// </summary>
public abstract class ChangeAudioCommand : AsyncBaseCommand
{
    public override string ToolTipTitle =>
        string.Empty;

    protected ChangeAudioCommand()
    {
        Events = ProjectEvent.None;
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        BaseCommand.SlideView?.Reset();

        // The context's audio wins over the formatter's sound; with neither present the command
        // does nothing.
        ISound? audioShapeToChange = ChangeableAudioContext.ChangeableAudio ?? UI.Ribbon.FormatterContext.Sound;

        if (audioShapeToChange == null)
            return;

        // Both scopes use the same transaction name. They dispose in reverse order, so the undo
        // group closes before the timeline's visual update ends.
        using (BaseCommand.TimelineTable.BeginVisualUpdate(Zaldaren.Design.Properties.Resources.ChangeAudioTransactionName))
        using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ChangeAudioTransactionName))
        {

            // Step 1 - Get the new audio file
            AudioResult? audioResult = await GetReplacementAudioAsync(undoGroup)
                .ConfigureAwait(true);

            // A null result ends the command with nothing applied; the text-to-speech subclass
            // uses this after it has already replaced the shape. Returning still disposes both
            // scopes.
            if (audioResult == null)
                return;

            // Step 2 - Update the audio asset
            UpdateAudioAsset(audioShapeToChange, audioResult.Value, undoGroup);
        }
    }

    private static void UpdateAudioAsset(ISound sound, AudioResult audioResult, IUndoGroup undoGroup)
    {
        // Registering the sound before ChangeAsset lets undo restore the old asset.
        undoGroup.Add(sound);
        sound.ChangeAsset(audioResult.AssetInfo.Asset);
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// The undo group is passed in so subclasses can record any shapes they add or remove.
    /// </summary>
    protected abstract Task<AudioResult?> GetReplacementAudioAsync(IUndoGroup addHistory);

    public static void ReplaceAudioWithSound(ISound audioShapeToReplace, IAudioAsset asset, IUndoGroup undoGroup)
    {
        // The slide's shape collection is recorded first because a shape is added and another
        // deleted.
        undoGroup.Add(audioShapeToReplace.Slide.Shapes);
        // The new composite sound is created on the old shape's slide before the swap.
        ICompositeSound compositeSound = Command.GetCommand<RibbonSoundFromFileCommand>()
            .AddCompositeSoundToSlide(asset, audioShapeToReplace.Slide);
        ReplaceAudioShape(audioShapeToReplace, compositeSound);
    }

    /// <summary>
    /// Replaces an existing sound shape with a new sound shape. 
    /// This method obtains a copy of the new sound's asset, copies the old sound into the new sound object, deletes the
    /// old sound, and then overrides the new sound's asset with the one acquired from the new sound object prior to its
    /// being deleted. Then afterwards, it calls LoadTimeline & OnAssetChanged in appropriate order so that the sound shape
    /// is fully up to date visually.
    /// </summary>
    /// <param name="oldShape">An existing sound shape that is exhibited in <see cref="BaseCommand.SlideView"/>.</param>
    /// <param name="newShape">A new sound shape that should take the place of <paramref name="oldShape"/> after this method is called.</param>
    public static void ReplaceAudioShape(ISound oldShape, ISound? newShape)
    {
        // A null new shape, for example when text-to-speech creation yields nothing, leaves the
        // old shape in place.
        if (newShape == null)
            return;

        // Step 0 - Get closed captions from previous shape.
        UpdateClosedCaptioning(oldShape, newShape);

        // Step 1 - Keep the asset of the new shape
        IAsset asset = newShape.Asset;
        // Captured before the old shape is deleted, then passed to OnAssetChanged at the end.
        string oldShapeName = oldShape.DisplayName;

        // Step 2 - Copy all states from the old shape
        newShape.CopyFrom(oldShape);

        // Step 3 - Delete the old sound.
        ((ITimeCollectionItem)oldShape).Delete();

        // Step 4 - Apply the new asset
        newShape.Asset = asset;
        // The timeline is reloaded after the asset is restored so it reflects the new audio.
        newShape.LoadTimeline();
        newShape.OnAssetChanged(oldShapeName);
    }

    /// <summary>
    /// Carries captions across only when both shapes support closed captions.
    /// </summary>
    private static void UpdateClosedCaptioning(ISound oldShape, IShape newShape)
    {
        // Update captions
        if (newShape is IClosedCaptionedAudio newShape_)
        {
            if (oldShape is IClosedCaptionedAudio oldShape_)
            {
                // The new shape counts as producing its own captions when its asset's generation
                // data requests them or it is a text-to-speech sound with GenerateCaptions set.
                bool willGenerateClosedCaptions = (newShape.Asset?.GenerationData
                                       is IClosedCaptionedGenerationData { GenerateClosedCaptions: true }) ||
                                      newShape is TextToSpeech.ViewModel.ITextToSpeechSound
                                      {
                                          GenerateCaptions: true
                                      };

                // For example, replacing a captioned recording with a plain file keeps the
                // recording's captions. A generating replacement gets none copied.
                if (!willGenerateClosedCaptions && oldShape_.ClosedCaptionsAsset != null)
                {
                    // We don't have closed captions anymore, so let's keep the ones from the previous audio shape.
                    if (newShape is IClosedCaptionsSound newClosedCaptionsSound)
                    {
                        // Shapes that manage captions through association get the asset as
                        // disassociated and then re-associate. Other captioned shapes receive the
                        // asset directly.
                        newClosedCaptionsSound.DisassociatedClosedCaptionsAsset = oldShape_.ClosedCaptionsAsset;
                        newClosedCaptionsSound.AssociateClosedCaptions();
                    }
                    else
                    {
                        newShape_.ClosedCaptionsAsset = oldShape_.ClosedCaptionsAsset;
                    }
                }
            }
        }
    }
}

/// <summary>
/// A command that replaces the <see cref="ChangeAudioCommand"/> when users select the replace option from context menu.
/// Otherwise, this logic will be the same except for the text property.
/// </summary>
[Command("ChangeAudioContextMenu")]
sealed class ChangeAudioContextMenuCommand : ChangeAudioFromFileCommand
{
    public ChangeAudioContextMenuCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ReplaceAudio);
    }

    /// <summary>
    /// In a multi-language project showing a non-primary language, the display language's
    /// two-letter code is appended in upper case, so "fr" produces "(FR)".
    /// </summary>
    public override string Text =>
        Project is { IsMultiLanguageProject: true } && !Project.Languages.IsDisplayingPrimaryLanguage()
            ? $"{Zaldaren.Design.Properties.Resources.ChangeAudioCommandText} ({Project.Languages.DisplayLanguage.TwoLetterName.ToUpper()})"
            : Zaldaren.Design.Properties.Resources.ChangeAudioCommandText;

    /// <summary>
    /// Rebuilt on every read, so the list follows the current changeable audio and feature
    /// availability.
    /// </summary>
    public IReadOnlyList<Tuple<ICommand, string>> SubCommands => CreateSubCommands();

    /// <summary>
    /// The order is file, media library, recording, then text-to-speech and AI audio when they
    /// apply, then the two remove commands. This gives five to seven entries, each paired with an
    /// empty, "record" or "remove" string.
    /// </summary>
    private static List<Tuple<ICommand, string>> CreateSubCommands()
    {
        List<Tuple<ICommand, string>>? subCommands = new()
        {
            new Tuple<ICommand, string>(Command.GetCommand<ChangeAudioFromFileCommand>(), string.Empty),
            new Tuple<ICommand, string>(Command.GetCommand("ChangeAudioFromMediaLibrary"), string.Empty),
            new Tuple<ICommand, string>(Command.GetCommand<ChangeAudioFromRecordingCommand>(), "record"),
        };

        // You can't change locale settings on a text to speech sound. Instead, the user has the option to edit the text.
        if (ChangeableAudioContext.ChangeableAudio is not ITextToSpeechSoundShape)
        {
            subCommands.Add(new Tuple<ICommand, string>(
                Command.GetCommand<ChangeAudioFromTextToSpeechCommand>(), "record"));
        }

        // AI audio is offered only when the AI assistant subscription feature is available.
        if (FeatureExtensions.IsAvailable(Features.AiAssistantSubscription))
            subCommands.Add(new Tuple<ICommand, string>(Command.GetCommand("ChangeAudioFromAiAudio"), "record"));

        subCommands.Add(new Tuple<ICommand, string>(Command.GetCommand<RemoveDisplayLanguageAudioCommand>(), "remove"));
        subCommands.Add(new Tuple<ICommand, string>(Command.GetCommand<RemoveVariantsAudioCommand>(), "remove"));

        return subCommands;
    }
}

/// <summary>
/// Contains logic specific to converting an existing audio shape to a particular type of audio shape.
/// </summary>
[Command("ChangeAudioFromFile")]
public class ChangeAudioFromFileCommand : ChangeAudioCommand
{
    public ChangeAudioFromFileCommand()
    {
        // Uses the Record16 image, while the context-menu subclass replaces it with ReplaceAudio.
        Image = StockResources.GetSharedImage(StockImages.Record16);
    }

    public override string Text => Zaldaren.Design.Properties.Resources.SoundFromAndFileDotDotDot;

    protected sealed override Task<AudioResult?> GetReplacementAudioAsync(IUndoGroup undoGroup)
    {
        string[] fileNames = null;
        // Browse fills fileNames through ref and returns false when nothing is chosen, which leads
        // to the null result.
        if (RibbonSoundFromFileCommand.Browse(Zaldaren.Design.Properties.Resources.ChangeAudioTransactionName, ref fileNames, false))
        {
            IList<IAudioAsset> assets = RibbonSoundFromFileCommand.AddSoundAssets(
                BaseCommand.Project!,
                null, // Because we're replacing audio, we don't have a list item that lets us associate a phrase
                fileNames);
            // Single expects exactly one asset; a zero count falls through to the null result.
            if (assets.Count > 0)
                return Task.FromResult<AudioResult?>(new AudioResult(new AssetInfo(assets.Single())));
        }

        // Returns completed tasks because no asynchronous work is needed.
        return Task.FromResult<AudioResult?>(null);
    }
}

[Command("ChangeAudioFromTextToSpeech")]
class ChangeAudioFromTextToSpeechCommand : ChangeAudioCommand
{
    public ChangeAudioFromTextToSpeechCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ReplaceTextToSpeech);
    }

    public override string Text => Zaldaren.Design.Properties.Resources.TextToSpeechDotDotDot;

    protected sealed override async Task<AudioResult?> GetReplacementAudioAsync(IUndoGroup undoGroup)
    {
        // An existing text-to-speech shape is edited in place rather than replaced.
        if (ChangeableAudioContext.ChangeableAudio is ITextToSpeechSoundShape)
        {
            string? synthesizedText = null;
            // Passes that language's synthesized text only when a composite sound is shown in a
            // non-primary language; otherwise the edit command receives null.
            if (ChangeableAudioContext.ChangeableAudio is ICompositeSound sound && Project!.IsMultiLanguageProject && !Project.Languages.IsDisplayingPrimaryLanguage())
            {
                synthesizedText = sound.GetSynthesizedTextForLanguage(BaseCommand.Project!.Languages.DisplayLanguage);
            }

            await Command.GetCommand<EditTextToSpeechCommand>().ExecuteAsync(synthesizedText).ConfigureAwait(true);

            // Return null because we've already replaced ourselves with a text-to-speech shape, but need this method
            // implementation to complete prior to the base class calling ChangeAsset on the object we're replacing.
            return null;
        }
        else
        {
            ISound? changeableAudio = ChangeableAudioContext.ChangeableAudio;

            if (changeableAudio != null)
            {
                // The shape collection is recorded before a new shape is created and swapped in.
                undoGroup.Add(changeableAudio.Slide.Shapes);
                // A null result from creation makes ReplaceAudioShape do nothing.
                ITextToSpeechSoundShape? changeAudioFromTextToSpeech =
                    await Command.GetCommand<RibbonTextToSpeechCommand>()
                        .CreateTextToSpeechSoundShapeAsync().ConfigureAwait(true);

                ReplaceAudioShape(changeableAudio, changeAudioFromTextToSpeech);
            }

            // Null in both branches, because the replacement has already happened here and the
            // base class must not call ChangeAsset again.
            return null;
        }
    }

    protected override void OnUpdate()
    {
        // Only Enabled is set; Visible is left to the base class.
        Enabled = ChangeableAudioContext.CanChange;
    }
}

/// <summary>
/// A context menu command that offers replacing a character from the character library or the media library.
/// </summary>
[Command("ChangeCharacterContextMenu")]
internal sealed class ChangeCharacterContextMenuCommand : ChangeCharacterFromCharacterLibraryCommand
{
    /// <summary>
    /// Filled on first access and then reused, unlike the audio menu, which rebuilds its list.
    /// </summary>
    private List<ICommand>? subCommands;

    public ChangeCharacterContextMenuCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ReplaceCharacter);
    }

    public override string Text => Zaldaren.Design.Properties.Resources.ReplaceCharacterCommandText;

    public IReadOnlyList<ICommand> SubCommands => subCommands ??= CreateSubCommands();

    /// <summary>
    /// Always two entries: the character library command and the media library command looked up by
    /// name.
    /// </summary>
    private static List<ICommand> CreateSubCommands()
    {
        List<ICommand> subCommands = new()
        {
            Command.GetCommand<ChangeCharacterFromCharacterLibraryCommand>(),
            Command.GetCommand("ChangeCharacterFromMediaLibrary"),
        };

        return subCommands;
    }
}
