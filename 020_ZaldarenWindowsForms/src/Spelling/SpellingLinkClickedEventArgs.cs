/*
 * Event data for a clicked spelling link: the block involved, a cancel flag that starts false, and
 * a recheck request.
 */
using System.ComponentModel;

namespace Zaldaren.Windows.Forms.Spelling;

public sealed class SpellingLinkClickedEventArgs : CancelEventArgs
{
    public IBlock Block { get; }
    public bool Recheck { get; set; }

    public SpellingLinkClickedEventArgs(IBlock block) : base(false)
    {
        Block = block;
    }
}
