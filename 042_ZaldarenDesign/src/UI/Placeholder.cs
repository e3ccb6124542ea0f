/*
 * Handler signature for placeholder events carrying PlaceholderEventArgs.
 */
using Zaldaren.Design.UI.Ribbon.Popups;

namespace Zaldaren.Design.UI;

public delegate void PlaceholderEventHandler(object sender, PlaceholderEventArgs e);
