/*
 * Wraps one ImportedQuestion as an import item whose Selected state is the question's Include
 * flag. Setting Selected writes Include and then raises SelectionChange. The child and
 * selection-count members return fixed empty values. An explicit cast returns the wrapped
 * question.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;
using ElbeLia.Import.QuestionFile.Model;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Import.QuestionFile
{
    public class QuestionFileImportItem : IImportItem, IDisposable
    {
        /// <summary>
        /// Set once in the constructor and shared with the caller. Changes made to Include directly
        /// on the question do not raise SelectionChange here.
        /// </summary>
        private readonly ImportedQuestion importedQuestion;

        /// <summary>
        /// Holds Guid.Empty until the Guid setter is called.
        /// </summary>
        private Guid guid;

        public QuestionFileImportItem(ImportedQuestion importedQuestion)
        {
            this.importedQuestion = importedQuestion;
        }

        /// <summary>
        /// Casting a null item throws NullReferenceException, because the field is read from it.
        /// </summary>
        public static explicit operator ImportedQuestion(QuestionFileImportItem item)
        {
            return item.importedQuestion;
        }

        public bool Selected
        {
            get { return importedQuestion.Include; }
            set
            {
                importedQuestion.Include = value;
                // Raised after Include is written, so handlers that read Selected see the new
                // value. It is raised even when the value did not change.
                NotifySelectionChange();
            }
        }

        public System.Drawing.Image Thumbnail { get { return null; } }
        public string Name { get { return importedQuestion.Title;} }
        
        //  Interface not implemented, but not required either since we use a Question File Group
        //  to render the UI
        public System.Collections.Generic.List<Zaldaren.Windows.Forms.IImportItem> Children
        {
            // Returns a new empty list on every call, so adding to the returned list has no
            // effect.
            get { return Enumerable.Empty<IImportItem>().ToList(); }
        }

        public bool AllChildrenSelected { get { return false; } }
        public int SelectedChildrenCount { get { return 0; } }

        public Guid Guid
        {
            get
            {
                return guid;
            }
            set { guid = value; }
        }

        public event EventHandler SelectionChange;
        public void NotifySelectionChange()
        {
            if (SelectionChange != null)
            {
                SelectionChange(this, EventArgs.Empty);
            }
        }        
        /// <summary>
        /// Nothing in this class calls the private setter, so the value stays at the enum's
        /// default.
        /// </summary>
        public ImportChildStyle ItemStyle { get; private set; }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public void Dispose()
        {

        }


    }
}
