/*
 * Handles pasting HTML table data: pasting is possible only when a slide view exists and the data
 * holds an HTML table, and Paste then creates a table shape on the destination slide from that
 * data.
 */
namespace ElbeLia.Shapes.Controls.Tables;

using System.Windows.Forms;

using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Shapes.Controls.Tables.Model;

internal class HtmlTablePasteHandler : IPasteHandler
{
    #region IPasteHandler Members

    public bool CanPaste(IDataObject? dataObject, ISlideBase destinationSlide)
    {
        return CanPaste(dataObject, htmlTableDataProvider: null);
    }

    /// <summary>
    /// The same data provider instance serves both the check and the shape creation.
    /// </summary>
    public bool Paste(IDataObject? dataObject, ISlideBase destinationSlide, bool pasteInPlace)
    {
        ClipboardHtmlTableDataProvider htmlDataProvider = new(dataObject);

        if (CanPaste(dataObject, htmlDataProvider) is false)
        {
            return false;
        }

        TableShapeFactory.Create(BaseCommand.Stage, destinationSlide, htmlDataProvider, pasteInPlace);

        return true;
    }

    #endregion

    /// <summary>
    /// Returns false before reading the data when no slide view exists, and builds a provider from
    /// the data object when none is passed in.
    /// </summary>
    private static bool CanPaste(IDataObject? dataObject, ClipboardHtmlTableDataProvider? htmlTableDataProvider)
    {
        if (BaseCommand.SlideView is null)
        {
            return false;
        }

        htmlTableDataProvider ??= new(dataObject);

        return htmlTableDataProvider.HasTable;
    }
}
