/*
 * Range that becomes the editor's selection on every range change, then clears its cached styles.
 */
namespace Zaldaren.Text.Model {
using Zaldaren.Model.Text;

public class TextSelectionRange : TextRange {
	public TextSelectionRange(IEditor editor, ILayout layout, Range range)
		: base(editor, layout, range) {	}

	protected override void OnRangeChanged() {
		Select();
		base.OnRangeChanged();
	}
}
}
