/*
 * Reports and replaces fonts for a marker shape, covering both the shape's own text and font and
 * the marker's Title and Description strings. Reading faces and replacing a font each call the
 * base class first and then apply the same helper calls to the two marker strings.
 */
namespace ElbeLia.FontSources;

using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Text;
using Zaldaren.Undo;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;

internal sealed class MarkerShapeFontSource : ShapeFontSource
{
    private readonly IMarkerShape marker;

    public MarkerShapeFontSource(IMarkerShape marker, IUndoManager undoManager, IDocumentStateHelper documentStateHelper, IEnumerable<string> whitelistedFontFaces)
        : base(marker, undoManager, documentStateHelper, whitelistedFontFaces)
    {
        this.marker = marker;
    }

    public override IEnumerable<string> GetFontFaces()
    {
        // Union drops duplicates, so a face used in both the shape and the title is listed once.
        // The Title and Description faces are added after the base has already filtered out
        // whitelisted and placeholder fonts, so those filters do not apply to them.
        return base.GetFontFaces().Union(this.documentStateHelper.GetFontFaces(this.marker.Title)).Union(this.documentStateHelper.GetFontFaces(this.marker.Description));
    }

    public override void ReplaceFont(string oldFontName, string newFontName)
    {
        // The base class opens its own undo grouping when it changes anything. The marker edits
        // below go into a separate grouping.
        base.ReplaceFont(oldFontName, newFontName);

        var newTitle = this.documentStateHelper.ReplaceFontFace(this.marker.Title, oldFontName, newFontName);
        var newDescription = this.documentStateHelper.ReplaceFontFace(this.marker.Description, oldFontName, newFontName);
        // When neither string changed, the method returns before any undo grouping is opened.
        if (newTitle == this.marker.Title && newDescription == this.marker.Description)
        {
            return;
        }

        using (var undo = this.undoManager.BeginUndoGrouping(Resources.ReplaceFontTransactionName, null))
        {
            // The marker is registered with the grouping before both properties are assigned.
            undo.Add(this.marker);
            this.marker.Title = newTitle;
            this.marker.Description = newDescription;
        }
    }
}
