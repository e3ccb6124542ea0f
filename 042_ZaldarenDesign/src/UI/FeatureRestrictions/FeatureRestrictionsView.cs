using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.FeatureRestrictions;

/// <summary>
/// Tells the author which features of the project a choice doesn't support: the message, then one
/// line per feature, in an information box whose help link goes to the given in-product content.
/// It only informs; there is nothing to choose.
/// </summary>
public sealed class FeatureRestrictionsView
{
    public void Show(string title, string message, IEnumerable<string> features, InProductContentId inProductContentId,
        IWin32Window owner)
    {
        var lines = (features ?? Enumerable.Empty<string>())
            .Where(feature => !string.IsNullOrWhiteSpace(feature))
            .Select(feature => "\u2022 " + feature);
        var text = string.Join(Environment.NewLine, new[] { message, string.Empty }.Concat(lines));

        MessageBoxEx.Show(owner, text, title, MessageBoxButtons.OK, MessageBoxIcon.Information, null,
            inProductContentId: inProductContentId);
    }
}
