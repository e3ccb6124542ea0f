/*
 * Handler signature for spelling link clicks; IBlock.LinkClicked takes the same argument type.
 */
namespace Zaldaren.Windows.Forms.Spelling
{
    public delegate void SpellingLinkClickedEventHandler(object sender, SpellingLinkClickedEventArgs e);
}
