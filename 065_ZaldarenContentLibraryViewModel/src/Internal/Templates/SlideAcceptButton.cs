/*
 * Accept button for multi-selected slides. Update works out whether the button is enabled and what
 * its label is, using the selection and the insert texts from the browser context. It raises an
 * update only when either of those changed. The constructor calls Update once so the initial state
 * is correct.
 */
using System;
using System.Globalization;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class SlideAcceptButton : MultiSelectAcceptButton<ISlideMeta>
    {
        private readonly IBrowserContext browserContext;

        /// <summary>
        /// The cast holds because the constructor accepts only an ISelection for this field's
        /// value.
        /// </summary>
        private ISelection Selection => (ISelection)this.selection;

        public SlideAcceptButton(IExecuter executer, IMetroColorTable colorTable, ISelection selection, IBrowserContext browserContext) : base(executer, colorTable, selection)
        {
            this.browserContext = browserContext;
            Update();
        }

        protected override void Update()
        {
            // The old enabled state and label are captured so the end of Update can tell whether
            // anything changed.
            bool isEnabled = this.Enabled;
            Enabled = !this.selection.IsEmpty && !this.selection.IsLocked;
            string displayText = DisplayText;
            int insertableCount = this.Selection.Insertable.Count();
            // An empty selection or a single selected slide always shows the singular text,
            // whatever its insertable state.
            if (this.selection.IsEmpty || this.selection.Current.Count() == 1)
            {
                this.DisplayText = this.browserContext.SingularInsert;
            }
            else
            {
                // Example: 3 selected with 2 insertable shows the plural text with 2. With 1
                // insertable it shows the explicit singular text. With none insertable it shows
                // the plural text with the full count, 3.
                switch (insertableCount)
                {
                    case 0:
                        this.DisplayText = string.Format(CultureInfo.CurrentUICulture, this.browserContext.PluralInsert, this.selection.Current.Count());
                        break;
                    case 1:
                        this.DisplayText = this.browserContext.SingularInsertExplicit;
                        break;
                        default:
                            this.DisplayText = string.Format(CultureInfo.CurrentUICulture, this.browserContext.PluralInsert, insertableCount);
                            break;
                }
            }
            // The labels are compared ordinally, so even a change of letter case raises an update.
            if (isEnabled != this.Enabled || !string.Equals(displayText, this.DisplayText, StringComparison.Ordinal))
            {
                NotifyUpdated();
            }
        }
    }
}
