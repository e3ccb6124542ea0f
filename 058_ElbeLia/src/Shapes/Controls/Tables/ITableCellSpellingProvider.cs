/*
 * Exposes link and state strings for cell spelling, and accepts state changes and link clicks.
 */
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia.Shapes.Controls.Tables;

internal interface ITableCellSpellingProvider
{
    string Link { get; }
    string State { get; }

    void Changed(string newState);

    void LinkClicked(SpellingLinkClickedEventArgs e);
}
