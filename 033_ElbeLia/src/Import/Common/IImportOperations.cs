/*
 * Disposable import contract with a preparation step that returns view data and an import step
 * that returns a Storyline import result.
 */
using ElbeLia.Import.StoryLine;
using Zaldaren.Windows.Forms;
using System;

namespace ElbeLia.Import.Common;

public interface IImportOperations : IDisposable
{
    IImportViewData PrepareOperation();

    SLImportResult ImportOperation();
}
