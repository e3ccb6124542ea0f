/*
 * Project-level data carried with clipboard content: the autofit and font-scaling flags. Update
 * refreshes it from a provider, and Restore applies it on paste against a Windows Forms
 * IDataObject and target project, returning a bool.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design;

public interface IClipboardProjectData : IDisposable, IXSerializable, IXElementCreator
{
    bool UseNewAutofitDefaults { get; set; }
    bool UseNewFontScaling { get; set; }

    void Update(IClipboardProjectDataProvider projectDataProvider);

    bool Restore(IDataObject dataObject, IProject project, PasteFormatting pasteFormatting);
}
