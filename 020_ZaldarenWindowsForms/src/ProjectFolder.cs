using System;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// The folder projects are opened from and saved to by default: the user's documents folder.
/// </summary>
public static class ProjectFolder
{
    public static string Location => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
}
