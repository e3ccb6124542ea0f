/*
 * Implements IStorylineContext by routing questions about the open project, current scene and
 * slide, active view and preview to the project provider, the main form and static command state.
 * Slide queries switch to the preview's current slide while the preview view is active. It also
 * performs actions: reloading the form view on its own thread, collapsing storyboard scenes,
 * editing a theme, adding AI-generated images to the media library inside one undo group, and
 * starting alt-text generation when an AI image replaces a picture.
 */
using Zaldaren.Configuration;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Localization;
using Zaldaren.Diagnostics;
using Zaldaren.Player;
using ElbeLia.Forms.FormView;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.UI.Quiz;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using ElbeLia.AI.Utils;
using Zaldaren.Model;
using MainFormBase = Zaldaren.Windows.Forms.Forms.MainFormBase;

namespace ElbeLia
{
    internal sealed class StorylineApplicationContext : IStorylineContext
    {
        private IKnownCommands knownCommands;
        private readonly IProjectProvider projectProvider;
        private readonly IAiGeneratedImageAltTextHelper aiGeneratedImageAltTextHelper;

        public StorylineApplicationContext(IProjectProvider projectProvider, IAiGeneratedImageAltTextHelper aiGeneratedImageAltTextHelper, ITranslationUndoGate translationUndoGate)
        {
            this.projectProvider = projectProvider;
            this.aiGeneratedImageAltTextHelper = aiGeneratedImageAltTextHelper;
            TranslationUndoGate = translationUndoGate;
        }

        public IProject? Project => projectProvider.Project;

        public IProjectFile? ActiveProjectFile => Project?.ProjectFile;

        public ProjectFile? CurrentProjectFile => ProjectFile.Current;

        public IScene CurrentScene
        {
            set => ProjectProvider.CurrentScene = value;
            get => projectProvider.CurrentScene;
        }

        public ISlide CurrentSlide
        {
            set => ProjectProvider.CurrentSlide = value;
            // While the preview view is active, reads come from the preview's current slide
            // instead of the project provider.
            get => IsPreview ? PreviewSlide : projectProvider.CurrentSlide;
        }

        public ISlideBase? CurrentSlideBase => IsPreview ? PreviewSlide : projectProvider.CurrentSlideBase;

        public int View => MainFormBase.CurrentView;

        /// <summary>
        /// Parsed as (SlideSort or ProjectView) &amp;&amp; non-null &amp;&amp; not player-drawn.
        /// For example, SlideSort with an IPlayerSlideDraw slide gives false.
        /// </summary>
        public bool EditingSlide => View is (int)KnownFormControl.SlideSort or
                               (int)KnownFormControl.ProjectView &&
                               CurrentSlideBase is not null &&
                               CurrentSlideBase is not IPlayerSlideDraw;

        public IPreviewView? PreviewView => BaseCommand.PreviewView;

        public SlideView? SlideView => BaseCommand.SlideView;

        /// <summary>
        /// Zero when there is no main form.
        /// </summary>
        public nint MainFormHandle => MainFormBase.Current?.Handle ?? IntPtr.Zero;

        private bool IsPreview => View == (int)KnownFormControl.PreviewVIew;
        private ISlide? PreviewSlide => PreviewView?.CurrentSlide;

        public IThemes ThemesProvider => Zaldaren.Design.ThemesProvider.Current;

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public IKnownCommands KnownCommands => knownCommands ??= new KnownCommands();

        public ITranslationUndoGate TranslationUndoGate { get; }

        public IProjectFile? CreateNewProjectFile() => ProjectFile.ProjectRules.CreateProjectFile();

        /// <summary>
        /// Does nothing without a FormView instance. Off the form's thread it marshals LoadData
        /// with a synchronous Invoke, so the caller waits until the reload finishes.
        /// </summary>
        public void RefreshFormView()
        {
            var form = FormView.Instance;

            if (form == null)
            {
                return;
            }

            if (form.InvokeRequired)
            {
                form.Invoke(form.LoadData);
                return;
            }

            form.LoadData();
        }

        /// <summary>
        /// Returns true when the scene is a scene item on the storyboard, even if it was already in
        /// the requested state. Returns false for a null scene, for another view, for a project
        /// view that is not an IStoryBoard, or when the item is missing or not a scene.
        /// </summary>
        public bool TrySetStoryViewSceneCollapsed(IScene? scene, bool collapsed)
        {
            if (scene == null || View != (int)KnownFormControl.StoryBoard)
            {
                return false;
            }

            if (BaseCommand.ProjectView is not Storyboard.IStoryBoard toc)
            {
                return false;
            }

            if (!toc.Items.TryGetValue(scene.Guid, out var item) || !item.IsScene)
            {
                return false;
            }

            if (item.Collapsed != collapsed)
            {
                item.Collapsed = collapsed;
            }

            return true;
        }

        public bool EditTheme(IThemeColors theme) => Zaldaren.Design.UI.NewThemeColorsWindow.NewThemeColors.EditTheme(ZaldarenApplication.MainForm.Handle, theme);

        /// <summary>
        /// Returns null for a null or empty input or a full disk, and otherwise returns the created
        /// asset's Guid. The using declaration closes the undo group on every return path,
        /// including early ones.
        /// </summary>
        public Guid? AddToMediaLibrary(byte[] imageBytes, AiImageGenerationData aiImageGenerationData)
        {
            if (imageBytes is null || aiImageGenerationData is null || imageBytes.Length == 0)
            {
                return null;
            }

            using var undoGroup = Project.UndoManager.BeginUndoGrouping(Resources.AiAddImageToMediaLibraryUndoName);
            // The asset's display name is derived from the generation description.
            var displayName = AssetNameCalculator.CalculateDisplayName(LabelHelper.MakeDisplayName(aiImageGenerationData.Description));

            IAsset? picture = null;
            try
            {
                picture = Project.Assets.CreateAsset(displayName, imageBytes, mutableAsset =>
                {
                    mutableAsset.DateImported = DateTime.Now;
                    mutableAsset.IsHiddenIfNotUsed = false; // ensure that is set to visible so it will appear in the media library
                    mutableAsset.IsDeleted = false; // ensure not marked as deleted if an existing asset already existed
                    mutableAsset.GenerationData = aiImageGenerationData;
                });
            }
            catch (System.IO.IOException ioException) when (ioException.IsDiskFull())
            {
                MessageBoxEx.ShowWarning(
                    string.Format(Zaldaren.Design.Properties.Resources.PublishResolutionNotEnoughDiskSpace,
                        Path.GetPathRoot(Path.GetFullPath(Path.GetTempPath()))));
                return null;
            }

            if (picture is IMutableAsset mutableAsset)
            {
                // ensure that is set to visible so it will appear in the media library, as CreateAsset can return an existing one that is currently hidden
                mutableAsset.IsDeleted = false;
                mutableAsset.IsHiddenIfNotUsed = false;
                // Alt-text generation starts only for mutable assets.
                aiGeneratedImageAltTextHelper.TryStartAssetAltTextForAiGeneratedImage(picture, imageBytes);

                // The import date is refreshed only for an asset that has no consumers and is not
                // marked imported.
                if (!picture.Consumers.Any() && !picture.IsImported)
                {
                    mutableAsset.DateImported = DateTime.Now;
                }
            }

            undoGroup.Add(new AddAssetHistoryData(Project.Assets, picture));
            return picture?.Guid;
        }

        /// <summary>
        /// Returns early unless replacement info is present, the AI subscription is available, the
        /// generation data is AiImageGenerationData and the picture's asset is mutable.
        /// </summary>
        public void NotifyAiGeneratedPictureReplaced(IChangePicture changePicture, Zaldaren.Design.Commands.IReplacementImageInfo replacementImageInfo, byte[]? preferredImageBytes = null)
        {
            if (replacementImageInfo is null ||
                !Features.AiAssistantSubscription.IsAvailable() ||
                replacementImageInfo.GenerationData is not Zaldaren.Design.Ai.AiImageGenerationData ||
                changePicture?.Asset is not IMutableAsset)
            {
                return;
            }

            // Prefers the supplied bytes when they are non-empty; otherwise it converts the
            // replacement image.
            var imageBytes = preferredImageBytes is { Length: > 0 }
                ? preferredImageBytes
                : replacementImageInfo.Image?.ToByteArray();

            if (imageBytes is null || imageBytes.Length == 0)
            {
                return;
            }

            // Clears any existing shape-level alt text before asset alt-text generation starts.
            if (changePicture is IShape shape && !string.IsNullOrEmpty(shape.AltText))
            {
                shape.SetAltText(string.Empty);
            }

            aiGeneratedImageAltTextHelper.TryStartAssetAltTextForAiGeneratedImage(changePicture.Asset, imageBytes);
            SlideView?.Timeline?.Invalidate(true);
        }
    }
}
