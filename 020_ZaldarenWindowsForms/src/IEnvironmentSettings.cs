using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// The program's environment settings: file filters, the folders last used for each kind of file,
/// window bounds, warnings and the workspace store they are kept in.
/// </summary>
public interface IEnvironmentSettings
{
    void ResetDontShowAgainPrompts();
    T GetSetting<T>(string name, T defaultValue);
    void SetSetting(string name, object value);
    void SetSetting<T>(string key, T value);
    Guid UUID { get; }
    IWorkspaceStore Store { get; }
    bool IsFirstInstance { get; }
    void CheckIfFirstInstance(bool emptyFolder = true);
    string ApplicationTitle { get; }
    string SharedProgramFiles { get; }
    string ProjectOpenFilter { get; }
    string ProjectSaveFilter { get; }
    string DefaultExt { get; }
    string DefaultTemplateExt { get; }
    string PictureOpenFilter { get; }
    string RasterImageOpenFilter { get; }
    string VectorImageOpenFilter { get; }
    string PictureSaveFilter { get; }
    string ClosedCaptionsOpenFilter { get; }
    string ClosedCaptionsExportFilter { get; }
    string MovieOpenFilter { get; }
    int MovieOpenFilterDefaultIndex { get; }
    string MovieOpenFilterWithoutFlash { get; }
    string SoundOpenFilter { get; }
    string SoundExportFilter { get; }
    string ProjectBrowseDirectory { get; set; }
    string ProjectDirectory { get; set; }
    string TemplateDirectory { get; set; }
    string ZipDirectory { get; set; }
    string ClosedCaptionsDirectory { get; set; }
    string PictureDirectory { get; set; }
    ViewMode PictureViewMode { get; set; }
    string MovieDirectory { get; set; }
    string ExportDirectory { get; set; }
    string SoundDirectory { get; set; }
    string PowerPointDirectory { get; set; }
    string QuizmakerDirectory { get; set; }
    string EngageDirectory { get; set; }
    int SoundFilterIndex { get; set; }
    string TeamMediaLastDirectory { get; set; }
    int TeamMediaSortMode { get; set; }
    bool TeamMediaFilterImage { get; set; }
    bool TeamMediaFilterVector { get; set; }
    bool TeamMediaFilterVideo { get; set; }
    FormWindowState DefaultWindowState { get; set; }
    Rectangle GetFormBounds(Type formType);
    void SetFormBounds(Type formType, Rectangle bounds);
    bool WarnUnsupportedMp4Codec { get; set; }
    bool WarnRenameBuiltInShapeState { get; set; }
    bool WarnUpdateTranslationCaptions { get; set; }
    bool ConfirmFileAssociations { get; set; }
    bool CheckForUpdates { get; set; }
    bool AutoRecover { get; set; }
    int AutoRecoverMinutes { get; set; }
    bool InAppNotificationsEnabled { get; set; }
    bool NewProjectsUseUpgradedText { get; set; }
    event EventHandler? AutoRecoverSettingsChanged;
}
