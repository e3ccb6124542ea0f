/*
 * Routes clipboard commands for the 360-degree media editor between three kinds of content: text
 * being edited inside a marker, whole markers, and triggers. Copy consults an externally supplied
 * active copy handler first, then text editing, then the selected marker. Paste tries text, then
 * serialized marker data, then hands the clipboard to the trigger paste handler. Marker copy
 * writes a ThreeSixtyDegreeMediaClipboardData payload as XML, and retrieval rebuilds the marker,
 * restores its project data and reattaches its children. The trigger data formats are derived from
 * two private nested types and exposed through the override interface.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;
using System;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

internal sealed class ThreeSixtyDegreeMediaClipboard(ThreeSixtyDegreeMediaEditor editor,
    IPasteHandler triggerPasteHandler, Func<ICopyHandler?> findActiveCopyHandler) : IClipboard,
    ITriggerClipboardOverride, IClipboardActions<IThreeSixtyDegreeMediaMarker>
{
    private readonly ThreeSixtyDegreeMediaEditor editor = editor;
    private readonly IPasteHandler triggerPasteHandler = triggerPasteHandler;
    /// <summary>
    /// Invoked on every read of ActiveCopyHandler, so the handler in use can change between calls.
    /// </summary>
    private readonly Func<ICopyHandler?> findActiveCopyHandler = findActiveCopyHandler;

    /// <summary>
    /// Empty types used only as keys for the two trigger data formats below.
    /// </summary>
    private sealed class Trigger;

    private sealed class TriggerList;

    private static readonly System.Windows.Forms.DataFormats.Format TriggerDataXmlFormat =
        ClipboardEx.GetVersionSpecificDataFormat(typeof(Trigger), "xml");

    private static readonly System.Windows.Forms.DataFormats.Format TriggerDataListXmlFormat =
        ClipboardEx.GetVersionSpecificDataFormat(typeof(TriggerList), "xml");

    #region ITriggerClipboardOverride interface

    public System.Windows.Forms.DataFormats.Format TriggerDataXmlFormatOverride => TriggerDataXmlFormat;

    public System.Windows.Forms.DataFormats.Format TriggerDataXmlListFormatOverride => TriggerDataListXmlFormat;

    #endregion ITriggerClipboardOverride interface

    #region IClipboard interface

    /// <summary>
    /// Unlike CanCut and CanDuplicate, this ignores the active copy handler, although Copy tries
    /// that handler first.
    /// </summary>
    public bool CanCopy => (CanCopyMarker || CanCopyText) && CommandConditions.AreClipboardCommandsEnabled;

    public bool CanPaste
    {
        get
        {
            // Checked before anything else, so the system clipboard is not read while clipboard
            // commands are disabled.
            if (!CommandConditions.AreClipboardCommandsEnabled)
                return false;

            // In text editing mode any text on the clipboard is enough, and text paste takes
            // priority over marker and trigger data.
            if (CanPasteText)
                return true;

            var dataObject = ClipboardEx.GetDataObject();
            if (dataObject is null)
                return false;

            return dataObject.ContainsThreeSixtyDegreeMedia() || triggerPasteHandler.CanPaste(dataObject, editor.BackingSlide);
        }
    }

    public bool CanDuplicate => ActiveCopyHandler?.CanDuplicate ?? editor.CanDuplicateMarker;

    /// <summary>
    /// An active handler's CanCut decides; with no handler, cut follows CanCopy; either way
    /// clipboard commands must be enabled.
    /// </summary>
    public bool CanCut => (ActiveCopyHandler?.CanCut ?? CanCopy) && CommandConditions.AreClipboardCommandsEnabled;

    private bool CanCopyMarker => editor.CanCopyMarker;

    /// <summary>
    /// Copying text needs text editing mode and a non-empty selection.
    /// </summary>
    private bool CanCopyText =>
        CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.EditingText) &&
        !editor.Selection.IsCollapsed;

    private bool CanPasteText => CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.EditingText)
        && Windows.Forms.ClipboardEx.ContainsText();

    private ICopyHandler? ActiveCopyHandler => findActiveCopyHandler.Invoke();

    public event EventHandler ClipboardChanged
    {
        // Change notifications are never raised; subscribers are simply ignored.
        add { /* thread-safe no-op */ }
        remove { /* thread-safe no-op */ }
    }

    /// <summary>
    /// Declared async void, so callers cannot await completion of a marker copy.
    /// </summary>
    public async void Copy()
    {
        // A null handler counts as unable to copy, so control falls through to text and then
        // marker copy.
        if (ActiveCopyHandler?.CanCopy ?? false)
            ActiveCopyHandler!.Copy();
        else if (CanCopyText)
        {
            editor.PerformTextClipboardCommand(MarkerTextClipboardCommands.Copy);
        }
        else if (CanCopyMarker)
            await editor.CopySelectedMarkerAsync().ConfigureAwait(true);
    }

    /// <summary>
    /// Cut does not consult the active copy handler, although CanCut does.
    /// </summary>
    public async void Cut()
    {
        if (CanCopyText)
        {
            editor.PerformTextClipboardCommand(MarkerTextClipboardCommands.Cut);
        }
        else if (CanCopyMarker)
            await editor.CutSelectedMarkerAsync().ConfigureAwait(true);
    }

    /// <summary>
    /// CanDuplicate is not checked here; it is left to the caller.
    /// </summary>
    public async void Duplicate()
    {
        await editor.DuplicateSelectedMarkerAsync().ConfigureAwait(true);
    }

    /// <summary>
    /// Returns true once a paste has been started; a marker paste may still be running when this
    /// returns.
    /// </summary>
    public bool Paste(PasteFormatting pasteFormatting)
    {
        if (CanPasteText)
        {
            editor.PerformTextClipboardCommand(MarkerTextClipboardCommands.Paste);
            return true;
        }

        var clipboard = ClipboardEx.GetDataObject();
        if (clipboard is null)
            return false;

        if (clipboard.ContainsThreeSixtyDegreeMedia())
        {
            // The cast is needed because RetrieveItemFromClipboard is an explicit interface
            // implementation.
            var copiedMarker = ((IClipboardActions<IThreeSixtyDegreeMediaMarker>)this).RetrieveItemFromClipboard();
            if (copiedMarker is null)
                return false;

            // The marker paste runs on the thread pool and the task is discarded with Forget.
            Task.Run(async () => await editor.PasteMarkerAsync(copiedMarker).ConfigureAwait(true)).
                Forget();
            return true;
        }

        if (triggerPasteHandler.CanPaste(clipboard, editor.BackingSlide))
            triggerPasteHandler.Paste(clipboard, editor.BackingSlide, false);
        // Returns true whether or not the trigger handler accepted the data.
        return true;
    }

    #endregion IClipboard interface

    #region IClipboardActions<IThreeSixtyDegreeMediaMarker> interface

    void IClipboardActions<IThreeSixtyDegreeMediaMarker>.CopyItemToClipboard(IThreeSixtyDegreeMediaMarker marker)
    {
        var data = new System.Windows.Forms.DataObject();
        // The payload clones the marker and gathers its project data; it is disposed once its XML
        // is on the clipboard.
        using (var payload = new ThreeSixtyDegreeMediaClipboardData(
            ProjectProvider.Current, createNewVariables: false, markerShape: marker))
        {
            // The XML is stored under the payload's version-specific format name, with automatic
            // format conversion off.
            data.SetData(ThreeSixtyDegreeMediaClipboardData.XmlDataFormat.Name, false,
                payload.GenerateXmlData());
            ClipboardEx.SetDataObject(data, copy: true);
        }
    }

    IThreeSixtyDegreeMediaMarker? IClipboardActions<IThreeSixtyDegreeMediaMarker>.RetrieveItemFromClipboard()
    {
        var dataObject = ClipboardEx.GetDataObject();
        // The payload is disposed when the method returns; the marker and child shapes taken from
        // it are returned to the caller.
        using var payload = dataObject.GetThreeSixtyDegreeMediaClipboardData();
        var imageShape = payload.MarkerShape;
        if (imageShape is null)
            return null;

        // If the payload's project data cannot be restored into the current project, nothing is
        // pasted.
        if (!payload.ProjectData.Restore(dataObject, ProjectProvider.Current, Zaldaren.Model.PasteFormatting.Default))
            return null;

        var structure = imageShape;

        // Restore the deep child structure
        var childShapes = payload.ChildShapes;
        if (childShapes is not null)
        {
            // Copied children are added to the deserialized marker in their saved order.
            foreach (var childShape in childShapes)
                structure.Children.Add(childShape);
        }

        // Runs after the children are attached, so the update sees the complete structure.
        payload.ProjectData.Update((IClipboardProjectDataProvider)structure);

        return structure;
    }

    #endregion IClipboardActions<IThreeSixtyDegreeMediaMarker> interface
}
