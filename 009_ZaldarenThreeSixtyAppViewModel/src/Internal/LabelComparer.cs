using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Orders labels by their text as the user reads it (current culture, case ignored); the
/// profile lists its channel labels in this order.
/// </summary>
internal sealed class LabelComparer : IComparer<Design.ViewModel.ILabel>
{
    public int Compare(Design.ViewModel.ILabel x, Design.ViewModel.ILabel y) =>
        StringComparer.CurrentCultureIgnoreCase.Compare(x?.Text, y?.Text);
}
