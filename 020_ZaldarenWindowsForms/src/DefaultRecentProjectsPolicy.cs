using System;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Provides a default implementation of the <see cref="IRecentProjectsPolicy" /> interface
/// </summary>
/// <seealso cref="IRecentProjectsPolicy" />
public sealed class DefaultRecentProjectsPolicy : IRecentProjectsPolicy
{
    /// <summary>
    /// Gets an instance of the <see cref="DefaultRecentProjectsPolicy" /> class
    /// </summary>
        public static DefaultRecentProjectsPolicy Instance { get; } = new DefaultRecentProjectsPolicy();

    /// <summary>
    /// Called when [changed].
    /// </summary>
    public event EventHandler Changed
    {
        // The policy never changes, so subscriptions are discarded and Changed is never raised.
        add { }
            
        remove { }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultRecentProjectsPolicy" /> class.
    /// </summary>
    private DefaultRecentProjectsPolicy() { }

    /// <summary>
    /// Indicates whether it is acceptable for the <see cref="IRecentProjects" /> instance to attempt to re-open a shown file,
    /// but the file does not exist
    /// </summary>
    /// <param name="filePath">The instance of <see cref="string" /> that represents the file path being attempted</param>
    /// <returns>
    ///   <see langword="true" /> if opening a non-existing file is acceptable; otherwise, <see langword="false" />
    /// </returns>
    public bool CanOpenMissingFile(string filePath) => false;

    /// <summary>
    /// Indicates whether the specified file can be shown in the <see cref="IRecentProjects" /> instance
    /// </summary>
    /// <param name="filePath">The instance of <see cref="string" /> that represents the file path being attempted</param>
    /// <returns>
    ///   <see langword="true" /> if the file can be shown; otherwise, <see langword="false" />
    /// </returns>
    public bool IsShown(string filePath) => true;

    /// <summary>
    /// Gets the display name for the file
    /// </summary>
    /// <param name="filePath">The instance of <see cref="string" /> that represents the file path being attempted</param>
    /// <returns>The instance of <see cref="string" /> that represents the display name for the file</returns>
    public string GetDisplayName(string filePath) => null;

    /// <summary>
    /// Gets the tool tip for the file
    /// </summary>
    /// <param name="filePath">The instance of <see cref="string" /> that represents the file path being attempted</param>
    /// <returns>The instance of <see cref="string" /> that represents the tool tip for the file</returns>
    public string GetToolTip(string filePath) => null;
}
