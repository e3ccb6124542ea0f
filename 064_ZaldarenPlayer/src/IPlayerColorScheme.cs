using System.Collections.Generic;

namespace Zaldaren.Player;

/// <summary>
/// A named set of color groups for the player. It can be saved, deleted and previewed.
/// </summary>
public interface IPlayerColorScheme
{
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the file name.
    /// </summary>
    /// <value>The file name.</value>
    string Filename { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is master.
    /// </summary>
    /// <value><c>true</c> if this instance is master; otherwise, <c>false</c>.</value>
    bool IsMaster { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this color scheme has been modified.
    /// </summary>
    /// <value><c>true</c> if modified; otherwise, <c>false</c>.</value>
    bool Modified { get; set; }

    /// <summary>
    /// Resets argument state kept by the scheme.
    /// </summary>
    void ResetArgs();

    /// <summary>
    /// Groups of named colors that make up the scheme.
    /// </summary>
    IList<IPlayerColorSchemeGroup> ColorGroups { get; }

    /// <summary>
    /// Saves to file.
    /// </summary>
    /// <param name="fileName">The filename.</param>
    bool SaveToFile(string fileName);

    /// <summary>
    /// Saves this instance.
    /// </summary>
    void Save();

    /// <summary>
    /// Deletes this instance.
    /// </summary>
    void Delete();

    /// <summary>
    /// Returns a preview as CSS.
    /// </summary>
    string AsPreviewCss(bool unified);
}
