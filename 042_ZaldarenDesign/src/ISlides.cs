/*
 * Top-level collection of ISlide with cut, copy, duplicate and several paste overloads that differ
 * in whether data and an insertion index are supplied.
 */
using System.Windows.Forms;
using System;

namespace Zaldaren.Design;

public interface ISlides : ISlideCollection<ISlide>
{
    void Cut(params ISlide[] slides);

    void Copy();

    void Copy(params ISlide[] slides);

    void Duplicate(params ISlide[] slides);

    bool Paste(IDataObject data, Zaldaren.Model.PasteFormatting pasteFormatting);

    bool Paste(int index, Zaldaren.Model.PasteFormatting pasteFormatting);

    bool Paste(Zaldaren.Model.PasteFormatting pasteFormatting);

    bool Paste(IDataObject data, int index, Zaldaren.Model.PasteFormatting pasteFormatting, bool isImport = false);

    /// <summary>
    /// Fills dataObject for the given slides, with isDuplicateOperation telling a duplicate apart
    /// from a copy; the returned IDisposable should be disposed after the data object has been
    /// used.
    /// </summary>
    IDisposable GetTemporaryDataObject(ISlide[] slides, bool isDuplicateOperation, out System.Windows.Forms.IDataObject dataObject);
}
