/*
 * Handler signature for symbol events carrying SymbolEventArgs.
 */
namespace Zaldaren.Design.UI;

public delegate void SymbolEventHandler(object sender, SymbolEventArgs e);
