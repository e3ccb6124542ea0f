using System;
using System.IO;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// The start page's library section: which recent files are library projects, whether an account
/// is signed in, and the actions of its browse and create buttons.
/// </summary>
public sealed class StartPageLibrarySection
{
    private readonly Func<string, bool> isLibraryFile;
    private readonly Func<bool> hasAccount;
    private readonly Action openLibrary;
    private readonly Action createProject;

    public StartPageLibrarySection(Func<string, bool> isLibraryFile, Func<bool> hasAccount, Action openLibrary, Action createProject)
    {
        this.isLibraryFile = isLibraryFile;
        this.hasAccount = hasAccount;
        this.openLibrary = openLibrary;
        this.createProject = createProject;
    }

    public bool IsLibraryFile(string fileName) => isLibraryFile(fileName);

    public bool HasAccount() => hasAccount();

    public void OpenLibrary() => openLibrary();

    public void CreateProject() => createProject();

    /// <summary>
    /// Deletes the local copy of a library project (the library keeps the project). True when no
    /// local copy is left.
    /// </summary>
    public bool DeleteLocalCopy(string fileName)
    {
        try
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            return true;
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
    }
}
