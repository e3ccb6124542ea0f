/*
 * Declares the team slides manifest. It has a version, folders and templates, and edits by id that
 * create, rename or remove folders and rename, move or remove templates.
 */
using System.Collections.Generic;
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamSlidesManifest
{
    string Version { get; }

    IEnumerable<ITeamFolder> Folders { get; }

    IEnumerable<ITeamTemplate> Templates { get; }

    void RemoveTemplate(string id);

    void RemoveFolder(string id);

    void CreateFolder(string id, string name);

    void RenameFolder(string id, string newName);

    void RenameTemplate(string id, string newName);

    void MoveTemplate(string id, string folderId);
}
