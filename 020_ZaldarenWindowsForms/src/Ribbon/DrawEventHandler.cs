/*
 * Handler signature for ribbon draw events taking DrawEventArgs.
 */
using Zaldaren.Ribbon;

namespace Zaldaren.Windows.Forms.Ribbon 
{
    public delegate void DrawEventHandler(object sender, DrawEventArgs e);
}
