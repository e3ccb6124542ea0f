/*
 * Shows a resizable grid for editing one text per project language and, on OK, writes the edited
 * texts back into the caller's dictionary. ShowAddTranslationsDialog builds the dialog from that
 * dictionary, which becomes a list of rows bound to the grid with the primary language first and
 * the rest ordered by name. The grid's cell events move editing into the text column, and the
 * language column is painted with the header color.
 */
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Localization.Internal.UI;

public sealed partial class AddTranslationsDialog : BaseDialogForm
{
    private List<TranslationString> Translations { get; }

    private int HoveredRowIndex { get; set; } = -1;

    /// <summary>
    /// This is read on every access from the current project, so the primary language is whatever
    /// that project reports at the time.
    /// </summary>
    private ILanguages Languages => ((IProjectBase)ProjectProvider.Current).Languages;

    public AddTranslationsDialog()
    {
        InitializeComponent();
        FormBorderStyle = FormBorderStyle.Sizable;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowOnly;
    }

    private AddTranslationsDialog(string title, IDictionary<ILanguage, string> values) : this()
    {
        Text = title;
        StyleDataGrid();
        // Sorting on the negated primary-language test puts the primary language first, because
        // false sorts before true. For example, a primary English with German and French gives
        // English first, then French and German by LanguageName. Enabled is true on every row
        // except the primary one.
        Translations = values
            .Select(value => new TranslationString(value.Key, value.Value, !value.Key.Equals(Languages.PrimaryLanguage)))
            .OrderBy(value => !value.Language.Equals(Languages.PrimaryLanguage))
            .ThenBy(value => value.LanguageName)
            .ToList();

        dataGridView.DataSource = Translations;
    }

    public static bool ShowAddTranslationsDialog(string title, IDictionary<ILanguage, string> values)
    {
        using var dialog = new AddTranslationsDialog(title, values);
        // On any result other than OK, the dictionary is left unchanged.
        if (dialog.ShowDialog() == DialogResult.OK)
        {
            // The keys are copied to a list first, because assigning through the indexer while
            // enumerating Keys would invalidate the enumerator. Each key has a matching row, since
            // the rows were built from the same dictionary's keys.
            foreach (var language in values.Keys.ToList())
            {
                values[language] = dialog.Translations.Find(item => item.Language == language).Value;
            }

            return true;
        }

        return false;
    }

    private void StyleDataGrid()
    {
        var gridColor = MetroTheme.ColorTable.GridListBorderMainColor;
        var gridListHeaderBackColor = MetroTheme.ColorTable.GridlistHeaderBackColor;
        var gridListTextForeColor = MetroTheme.ColorTable.TableForeColor;

        // Column 0 is LanguageColumn, so these colors style the read-only language labels.
        var cellStyle = dataGridView.Columns[0].DefaultCellStyle;
        var columnHeaderBackStyle = dataGridView.ColumnHeadersDefaultCellStyle;
        panelGrid.BackColor = gridColor;
        dataGridView.GridColor = gridColor;
        dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;

        cellStyle.BackColor = gridListHeaderBackColor;
        // Alpha 100 makes a selected language cell a translucent version of the header color.
        cellStyle.SelectionBackColor = Color.FromArgb(100, gridListHeaderBackColor);
        cellStyle.ForeColor = gridListTextForeColor;
        cellStyle.SelectionForeColor = gridListTextForeColor;

        columnHeaderBackStyle.BackColor = gridListHeaderBackColor;
        columnHeaderBackStyle.ForeColor = gridListTextForeColor;
        columnHeaderBackStyle.SelectionBackColor = gridListHeaderBackColor;
        columnHeaderBackStyle.SelectionForeColor = gridListTextForeColor;
        dataGridView.AutoGenerateColumns = false;
        dataGridView.RowTemplate.MinimumHeight = 40;
        dataGridView.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
    }

    protected override Size DefaultSize => new Size(500, 350);

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        dataGridView.Refresh();
        // Editing starts in the text cell of the first row, which requires the dictionary to
        // supply at least one language.
        dataGridView.CurrentCell = dataGridView[TextColumn.Index, 0];
        dataGridView.BeginEdit(true);
    }

    private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        // Clicking a language label moves editing to the text cell in the same row. Header clicks
        // have a RowIndex of -1 and are ignored.
        if (e.ColumnIndex == LanguageColumn.Index && e.RowIndex >= 0)
        {
            dataGridView.CurrentCell = dataGridView[TextColumn.Index, e.RowIndex];
            dataGridView.BeginEdit(true);
        }
    }

    private void dataGridView_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
    {
        var toolTip = string.Empty;
        e.ToolTipText = toolTip;
    }

    private void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
        if (e.ColumnIndex == LanguageColumn.Index)
        {
            // Only the background is filled by hand with the header color. The remaining parts are
            // then painted normally, and Handled keeps default painting from drawing over the
            // fill.
            if ((e.PaintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                using (var brush = new SolidBrush(MetroTheme.ColorTable.GridlistHeaderBackColor))
                    e.Graphics.FillRectangle(brush, e.CellBounds);
            }

            e.Paint(e.CellBounds, e.PaintParts & ~DataGridViewPaintParts.Background);
            e.Handled = true;
        }
        else
        {
            e.Handled = false;
        }
    }

    private void dataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
    {
        if (HoveredRowIndex != e.RowIndex)
        {
            HoveredRowIndex = e.RowIndex;
        }
    }

    private void dataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
    {
        if (HoveredRowIndex == e.RowIndex)
        {
            HoveredRowIndex = -1;
        }
    }

    private sealed class TranslationString
    {
        public TranslationString(ILanguage language, string value, bool enabled)
        {
            Language = language;
            Value = value;
            Enabled = enabled;
        }

        public ILanguage Language { get; }

        public string LanguageName => Language.DisplayNativeName;

        public string Value { get; set; }

        public bool Enabled { get; set; }
    }
}
