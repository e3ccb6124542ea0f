/*
 * Extends ShapeFontSource so that a table shape's fonts are read from, and replaced in, the text
 * of each cell, using the document-state helper and undo manager of the base class.
 */
using System.Linq;
using Zaldaren.Design;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Text;
using Zaldaren.Undo;
using System.Collections.Generic;

namespace ElbeLia.FontSources
{
    internal sealed class TableShapeFontSource : ShapeFontSource
    {
        private readonly ITableShape tableShape;

        public TableShapeFontSource(ITableShape tableShape, IUndoManager undoManager, IDocumentStateHelper documentStateHelper, IEnumerable<string> whitelistedFontFaces)
            : base(tableShape, undoManager, documentStateHelper, whitelistedFontFaces)
        {
            this.tableShape = tableShape;
        }

        public override IEnumerable<string> GetFontFaces()
        {
            // Faces from all cells are concatenated without removing duplicates; StoryFontSource
            // applies the case-insensitive Distinct.
            return tableShape.Table.AllCells
                .SelectMany(cell => documentStateHelper.GetFontFaces(cell.Text));
        }

        public override void ReplaceFont(string oldFontName, string newFontName)
        {
            // All replacements are computed before anything is written, and only cells whose text
            // changed are kept. For three cells where only one uses the old font, the list holds
            // one entry.
            List<(ITableCell Cell, string ReplacedText)> incorrectlyReplacedFonts = tableShape.Table.AllCells
                .Select(cell => (Cell: cell, ReplacedText: documentStateHelper.ReplaceFontFace(cell.Text, oldFontName, newFontName)))
                .Where(t => t.ReplacedText != t.Cell.Text)
                .ToList();

            if (incorrectlyReplacedFonts.Count == 0)
            {
                return;
            }

            using (IUndoGroup undoGroup = undoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
            {
                // The table shape is added to the group once, and every changed cell is then
                // written inside that same group.
                undoGroup.Add(tableShape);

                foreach ((ITableCell cell, string replacedText) in incorrectlyReplacedFonts)
                {
                    cell.Text = replacedText;
                }
            }
        }
    }
}
