/*
 * Import view data for a question file that exposes the imported questions as a list. It is
 * disposable, so its owner must dispose it.
 */
using ElbeLia.Import.QuestionFile.Model;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.QuestionFile;

public interface IImportQuestionFileViewData : IImportViewData, IDisposable
{
    public List<ImportedQuestion> Questions { get; }
}   
