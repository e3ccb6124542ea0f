using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser
{
    /// <summary>
    /// <see cref="ChromiumWebBrowser"/> keyboard controls initialization options.
    /// </summary>
    public sealed class KeyboardHandlingOptions
    {
        /// <summary>
        /// Returns a set of key bindings to handle <see cref="Keys.Escape"/>.
        /// </summary>
        public static KeyboardHandlingOptions Default => new KeyboardHandlingOptions(true, Keys.Escape);

        /// <summary>
        /// When false, the browser installs no keyboard or focus handler, so the bindings are
        /// ignored.
        /// </summary>
        internal bool EnableKeyboardHandling { get; }
        /// <summary>
        /// Bindings are matched by root key plus exact Alt/Ctrl/Shift state; F12 opens DevTools and
        /// Alt+C raises ChatRequested.
        /// </summary>
        public IEnumerable<BrowserKeyBinding> KeyBindings { get; }

        /// <summary>
        /// Initailizes an instance of <see cref="KeyboardHandlingOptions"/> using no key bindings.
        /// This will support handling global key bindings manually.
        /// </summary>
        public KeyboardHandlingOptions(bool enableKeyboardHandling) : this(enableKeyboardHandling, Enumerable.Empty<BrowserKeyBinding>().ToArray())
        {
        }

        /// <summary>
        /// Initailizes an instance of <see cref="KeyboardHandlingOptions"/> using specified key bindings.
        /// </summary>
        public KeyboardHandlingOptions(bool enableKeyboardHandling, params BrowserKeyBinding[] keyBindings)
        {
            EnableKeyboardHandling = enableKeyboardHandling;
            KeyBindings = keyBindings;
        }
    }
}
