/*
 * IsAltKeyDown tests the Alt bit of a modifier value, while IsArrowKey matches only a bare arrow
 * key, so Shift+Up returns false.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    public static class KeysExtensions {
        public static bool IsAltKeyDown(this Keys modifierKeys)
        {
            return ((modifierKeys & Keys.Alt) > 0);
        }

        public static bool IsArrowKey(this Keys keyData)
        {
            return (keyData == Keys.Up || keyData == Keys.Left || keyData == Keys.Down || keyData == Keys.Right);
        }

    }
}
