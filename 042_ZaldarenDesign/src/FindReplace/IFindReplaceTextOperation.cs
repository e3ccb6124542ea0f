/*
 * Disposable find session: Find searches for a pattern with RichTextBoxFinds options, and MoveNext
 * advances.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.FindReplace
{
    public interface IFindReplaceTextOperation : IDisposable
    {
        bool Find(string pattern, RichTextBoxFinds options);

        bool MoveNext();
    }
}
