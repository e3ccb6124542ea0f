/*
 * Applies fill, quick style, and header or banded row toggles to a table, and updates its
 * appearance after a given TableOperation.
 */
using Zaldaren.Design;
namespace ElbeLia.Shapes.Controls.Tables;

public interface ITableAppearanceManager
{
    void ApplyFill(ThemeColor fillColor, IGradient selectedGradient);
    void ApplyQuickStyle(IQuickStyle quickStyle);
    void OnBandedRowsChanged(bool enabledState);
    void OnHeaderRowChanged(bool enabledState);
    void UpdateAppearenceForOperation(TableOperation tableOperation);
}
