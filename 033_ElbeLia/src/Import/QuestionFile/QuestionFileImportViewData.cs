/*
 * Holds the questions that passed import for the import dialog, wrapping each in a
 * QuestionFileImportItem. Both lists are built in the same order at construction. SelectAll and
 * ClearAll set selection on every item, and Dispose releases each item.
 */
namespace ElbeLia.Import.QuestionFile
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using ElbeLia.Import.QuestionFile.Model;
    using Zaldaren.Windows.Forms;

    public class QuestionFileImportViewData : IImportQuestionFileViewData
    {
        private readonly List<IImportItem> items = new List<IImportItem>();
        private readonly List<ImportedQuestion> questions = new List<ImportedQuestion>();

        public QuestionFileImportViewData(IEnumerable<ImportedQuestion> importedQuestions)
        {
            // Replaces the initializer's list with a new list from the input, so later additions
            // to the caller's collection do not show up here.
            questions = importedQuestions.ToList();
            foreach (var importedQuestion in questions)
            {
                items.Add(new QuestionFileImportItem(importedQuestion));
            }
        }

        /// <summary>
        /// Status always reads null and discards writes, and PresentationSize is always Size.Empty.
        /// </summary>
        public object Status
        {
            get { return null; }
            set { }
        }

        public Size PresentationSize => Size.Empty;

        public string OutputFolder { get; set; }

        public List<IImportItem> Items => items;

        public List<ImportedQuestion> Questions => questions;

        public object UserData { get; set; }

        public void SelectAll()
        {
            foreach (var i in items)
            {
                i.Selected = true;
            }
        }

        public void ClearAll()
        {
            foreach (var i in items)
            {
                i.Selected = false;
            }
        }

        public void Dispose()
        {
            // The foreach casts each item to IDisposable, and null entries are skipped.
            foreach (IDisposable i in items)
            {
                i?.Dispose();
            }
        }
    }
}
