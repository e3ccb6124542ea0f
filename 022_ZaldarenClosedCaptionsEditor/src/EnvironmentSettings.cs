/*
 * Remembers in user settings the last folders used to import and export caption files. When the
 * stored folder no longer exists, the getters fall back to the project folder and then to My
 * Documents. Settings are written to disk only when the object is disposed, so changes made before
 * that are not saved yet.
 */
using System.IO;
using Zaldaren.ClosedCaptionsEditor.Properties;
using Zaldaren.IO;
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.ClosedCaptionsEditor;

public sealed class EnvironmentSettings : IEnvironmentSettings, IDisposable
{
    public string ClosedCaptionsImportDirectory
    {
        get
        {
            var result = Settings.Default.LastCaptionFileImportFolder;
            if (Directory.Exists(result))
            {
                return result;
            }
            return Directory.Exists(ProjectFolder.Location) ? ProjectFolder.Location : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }
        // Any value is stored as given, because the getter checks again on every read that the
        // folder exists.
        set => Settings.Default.LastCaptionFileImportFolder = value;
    }

    public string ClosedCaptionsExportDirectory
    {
        get
        {
            var result = Settings.Default.LastCaptionFileExportFolder;
            if (Directory.Exists(result))
            {
                return result;
            }
            return Directory.Exists(ProjectFolder.Location) ? ProjectFolder.Location : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }
        set => Settings.Default.LastCaptionFileExportFolder = value;
    }

    public void Dispose() => Settings.Default.Save();
}
