using System;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Localization;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.UI;

/// <summary>
/// An interface that dialogs and other views can use to
/// stop having strong coupling on the container/parent window
/// </summary>
public interface IStorylineContext
{
	/// <summary>
	/// Gives dialogs access to the project and the current editor state without depending on the
	/// main window.
	/// </summary>
	IProject Project { get; }
	IProjectFile ActiveProjectFile { get; }
	/// <summary>
	/// ActiveProjectFile is the interface, while CurrentProjectFile is the concrete type.
	/// </summary>
	ProjectFile CurrentProjectFile { get; }
	IScene CurrentScene { get; set; }
	ISlide CurrentSlide { get; set; }
	/// <summary>
	/// CurrentSlideBase covers layers and other slide bases, not only slides.
	/// </summary>
	ISlideBase CurrentSlideBase { get; }
	int View { get; }
	bool EditingSlide { get; }
	IPreviewView PreviewView { get; }
	SlideView SlideView { get; }
	IntPtr MainFormHandle { get; }
	IThemes ThemesProvider { get; }

	/// <summary>
	/// Ribbon/host commands (AI, etc.). May be null outside SL2 MainForm.
	/// </summary>
	IKnownCommands KnownCommands { get; }

	/// <summary>
	/// Non-undoable default edit window for translation-memory rows. May be null in lightweight
	/// automation/ribbon contexts — callers probe with null checks.
	/// </summary>
	ITranslationUndoGate TranslationUndoGate { get; }

	IProjectFile CreateNewProjectFile();

	void RefreshFormView();
	/// <summary>
	/// Expand or collapse a scene row in Story view by updating the project model and syncing the Shell Views list.
	/// This must not use ListView.Visible/Height layout hacks.
	/// </summary>
	bool TrySetStoryViewSceneCollapsed(IScene scene, bool collapsed);
	bool EditTheme(IThemeColors theme);
	/// <summary>
	/// Adds raw image bytes to the project media library. Returns the new media asset id, or null on failure.
	/// When <paramref name="aiImageGenerationData"/> is non-null, persists XML comment metadata and the Ai ribbon tag (matching <see cref="IChangePicture"/> behavior).
	/// </summary>
	Guid? AddToMediaLibrary(byte[] imageBytes, AiImageGenerationData aiImageGenerationData);

	/// <summary>
	/// Notifies that an undoable ChangePicture round should be recorded for an AI image edit
	/// (smart fit or assigned replacement image).
	/// </summary>
	/// <param name="preferredImageBytes">
	/// When non-null, use these bytes for the intended image instead of <see cref="Commands.IReplacementImageInfo.ReplacementImageBytes"/>
	/// (e.g. generated path, or smart-fit output before the session clipboard is updated).
	/// </param>
	void NotifyAiGeneratedPictureReplaced(IChangePicture changePicture,
		Commands.IReplacementImageInfo replacementImageInfo,
		byte[] preferredImageBytes = null);
}
