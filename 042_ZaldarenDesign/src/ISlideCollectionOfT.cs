/*
 * Typed slide collection with undo history, translation and project-visitor support, limited to
 * reference types that implement ISlideBase; it adds creating a new slide, looking one up by Guid,
 * and pasting from clipboard data.
 */
using System;
namespace Zaldaren.Design;

public interface ISlideCollection<T> : 
    Zaldaren.History.IHistoryCollectionBase<T>, 
    ISlideCollection,
    Zaldaren.Globalization.ITranslationNode, 
    Zaldaren.ProjectVisitor.IProjectNode
    where T: class, ISlideBase
{
    T New();

    /// <summary>
    /// Gets a <see cref="ISlideBase"/> by its Guid
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    T GetSlide(Guid guid);

    /// <summary>
    /// Reads slides from data in the given format and inserts them at index, applying the chosen
    /// paste formatting; isImport defaults to false.
    /// </summary>
    bool Paste(System.Windows.Forms.IDataObject data, int index, Zaldaren.Model.PasteFormatting pasteFormatting, System.Windows.Forms.DataFormats.Format dataFormat, bool isImport = false);

    void NotifyOnPasted(Zaldaren.ThreeSixty.Model.EventArgs<bool> e);
}
