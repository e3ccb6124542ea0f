/*
 * Text block that spelling code reads and edits through TextToSpellCheck, range calls and Replace,
 * with start, completion, abort and change notifications and an optional link. GetRange hands back
 * its range through ref parameters.
 */
using System;

namespace Zaldaren.Windows.Forms.Spelling
{
    public interface IBlock
    {
        Guid BlockGuid { get; }
        string TextToSpellCheck { get; set; }
        void GetRange(ref int start, ref int end);
        void SetRange(int start, int end);
        void Replace(string text);
        void Starting();
        void Completed();
        void ShowContext();
        void Aborted();
        void Changed();
        bool ShowLink { get; }
        string Link { get; }
        void LinkClicked(SpellingLinkClickedEventArgs e);
    }
}
