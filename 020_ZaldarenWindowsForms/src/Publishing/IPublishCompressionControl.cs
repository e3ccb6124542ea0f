using System;
using System.Windows.Forms;
using Zaldaren.Doubles.Windows.Forms;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// Width, Height and Dock are redeclared with new, so callers going through this interface see
    /// these members rather than the IControl ones.
    /// </summary>
    public interface IPublishCompressionControl : IControl, IDisposable
    {
        new int Width { get; }
        new int Height { get; }
        new DockStyle Dock { get; set; }
        IPublishTarget Target { get; set; }
        string XmlSettings { get; set; }
        /// <summary>
        /// Gives the underlying WinForms control for hosting it in a form.
        /// </summary>
        Control AsControl();
    }

    public interface IPublishCompressionSettingsProvider
    {
        /// <summary>
        /// Used to pass back the publish compression settings
        /// </summary>
        /// <param name="currentSettings">The current settings</param>
        /// <returns>The publish settings</returns>
        string GetPublishCompressionSettings(string currentSettings);
    }
}
