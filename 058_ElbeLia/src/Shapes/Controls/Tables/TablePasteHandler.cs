/*
 * Handles pasting copied table cells onto a slide. When exactly one shape is selected and it
 * accepts a paste, that shape receives it with destination formatting. Otherwise the table-cell
 * XML on the clipboard becomes a new table shape.
 */
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Model;

namespace ElbeLia.Shapes.Controls.Tables;

internal class TablePasteHandler : IPasteHandler
{
    public bool CanPaste(IDataObject dataObject, ISlideBase destinationSlide) => BaseCommand.SlideView != null && dataObject.GetDataPresent(TableCellsClipboardData.XmlDataFormat.Name);

    public bool Paste(IDataObject dataObject, ISlideBase destinationSlide, bool pasteInPlace)
    {
        if (!CanPaste(dataObject, destinationSlide) || BaseCommand.SlideView == null)
            return false;

        var selectedShapes = destinationSlide.SelectedShapes;

        // A single selected paste target takes priority over creating a new table.
        if (selectedShapes.Count == 1 && selectedShapes[0] is ICopyPaste pasteTarget)
        {
            if (pasteTarget.CanPaste)
            {
                pasteTarget.Paste(PasteFormatting.MatchDestinationFormatting);
                return true;
            }
        }

        ITableCellsClipboardData data = null;

        if (dataObject.GetDataPresent(TableCellsClipboardData.XmlDataFormat.Name))
            data = dataObject.TryGetTypedDataFromXml<TableCellsClipboardData>(TableCellsClipboardData.XmlDataFormat.Name);

        // XML that yields no data creates nothing and reports failure.
        if (data == null)
            return false;

        Model.TableShapeFactory.Create(BaseCommand.Stage, destinationSlide, data, pasteInPlace);
        return true;
    }
}
