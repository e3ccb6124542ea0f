using System;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for a workspace store.
    /// </summary>
    public interface IWorkspaceStore : IDisposable
    {
        /// <summary>
        /// Retrieves or sets the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value for the specified key. If no key is found, returns <code>null</code>.</returns>
        object this[object key] { get; set; }

        /// <summary>
        /// Retrieves the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value for the specified key, otherwise if no key is found, returns the default value specified.</returns>
        object this[object key, object defaultValue] { get; set; }

        /// <summary>
        /// Retrieves the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value for the specified key. If no key is found, returns <code>null</code>.</returns>
        object GetValue(object key);

        /// <summary>
        /// Retrieves the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value for the specified key, otherwise if no key is found, returns the default value specified.</returns>
        object GetValue(object key, object defaultValue);

        /// <summary>
        /// Saves the workspace store to disk
        /// </summary>
        /// <returns>True if saved successfully and false otherwise.</returns>
        bool Save();

        /// <summary>
        /// Saves to file.
        /// </summary>
        /// <param name="fileNameToSave">The file name to save.</param>
        /// <returns>True if saved successfully and false otherwise.</returns>
        bool SaveToFile(string fileNameToSave);
    }
}
