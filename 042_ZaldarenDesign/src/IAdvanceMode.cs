using System;
using Zaldaren.Enums;

namespace Zaldaren.Design;

/// <summary>
/// Lets a mode be switched at run time and raises AdvanceModeChanged so listeners can react.
/// </summary>
public interface IAdvanceMode
{
        /// <summary>
        /// Occurs when we change modes
        /// </summary>
        event EventHandler AdvanceModeChanged;

        /// <summary>
        /// Gets or sets the advance mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        AdvanceMode Mode
        {
            // Callers should expect AdvanceModeChanged when the mode is set, and should check
            // Supported before relying on advance on click.
            get;
            set;
        }

        /// <summary>
        /// Gets whether or not adavnce on click is supported by <see cref="IAdvanceMode.Mode"/>.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if supported; otherwise, <see langword="false"/>.
        /// </value>
        bool Supported {get;}
}
