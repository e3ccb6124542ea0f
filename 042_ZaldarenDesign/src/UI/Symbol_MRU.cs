/*
 * Handler signature for symbol MRU events carrying SymbolMRUEventArgs.
 */
namespace Zaldaren.Design.UI;

public delegate void SymbolMRUEventHandler(object sender, SymbolMRUEventArgs e);
