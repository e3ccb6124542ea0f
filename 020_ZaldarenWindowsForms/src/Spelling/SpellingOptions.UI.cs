/*
 * Shows the spell checker's settings as check boxes and a language list, and saves them back only
 * when OK passes validation. Load copies the current SpellChecker values into the controls. Change
 * handlers and the lexicon and AutoCorrect sub-dialogs set the modified flag. okButton_Click
 * writes every control back. ShowOptions reports a change only when the dialog ends with OK and
 * the flag is set. Installed languages, lexicons and AutoCorrect options go through the instance
 * passed to the constructor, while the option values are read and written through SpellChecker
 * members.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;
using TextBox = System.Windows.Forms.TextBox;
using Timer = System.Windows.Forms.Timer;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Zaldaren.Windows.Forms.Spelling
{
    public sealed partial class SpellingOptions : BaseDialogForm
    {
        
        /// <summary>
        /// Instance used for installed languages, the lexicon dialog and the AutoCorrect dialog.
        /// </summary>
        private readonly SpellChecker spellchecker;
        /// <summary>
        /// Set by user edits and by accepted sub-dialogs, and cleared at the end of Load so that
        /// filling the controls does not count as an edit.
        /// </summary>
        private Boolean modified;

        public SpellingOptions(SpellChecker spellChecker)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            spellchecker = spellChecker;
        }

        /// <summary>
        /// Invokes the Spelling Options form.
        /// </summary>
        /// <param name="spellChecker">SpellChecker</param>
        /// <returns>true if the options have been modified</returns>
        public static Boolean ShowOptions(SpellChecker spellChecker)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // releases it.
            using (var spellingOptions = new SpellingOptions(spellChecker))
            {
                // OK with nothing changed returns false, and so does any close other than OK.
                return spellingOptions.ShowDialog(ActiveForm) == DialogResult.OK && spellingOptions.modified;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Icon = ZaldarenApplication.Icon;
            // The inherited learn-more label is hidden on this dialog.
            this.learnMoreLabel.Visible = false;
        }

        private void buttonCustom_Click(object sender, EventArgs e)
        {
            // The flag is set only when the lexicon dialog reports a change.
            if (Dictionaries.ShowLexicons(spellchecker))
                modified = true;

        }

        private void SpellingOptions_Load(object sender, EventArgs e)
        {
            // Setting Checked raises CheckedChanged whenever the value differs from the current
            // one, which sets modified; it is reset at the end of this method.
            checkBoxHideErrors.Checked = SpellChecker.HideErrors;
            checkBoxIgnoreUppercase.Checked = SpellChecker.IgnoreAllCappedWords;
            checkBoxIgnoreNumbers.Checked = SpellChecker.IgnoreMixedDigits;
            checkBoxIgnoreAddresses.Checked = SpellChecker.IgnoreDomainNames;
            checkBoxIgnoreCapitalized.Checked = SpellChecker.IgnoreCappedWords;
            checkBoxIgnoreMixedCase.Checked = SpellChecker.IgnoreMixedCase;
            checkBoxReportDoubledWords.Checked = SpellChecker.ReportDoubledWords;
            checkBoxCaseSensitive.Checked = SpellChecker.CaseSensitive;
            checkBoxPhonetic.Checked = SpellChecker.SuggestPhonetic;
            checkBoxTypographical.Checked = SpellChecker.SuggestTypographical;
            checkBoxAutoCorrect.Checked = SpellChecker.AutoCorrect;
            checkBoxSuggestSplitWords.Checked = SpellChecker.SuggestSplitWords;
            checkBoxAccented.Checked = SpellChecker.AllowAccentedCaps;
            checkBoxHTML.Checked = SpellChecker.IgnoreHTMLMarkups;

       
            var ids = spellchecker.InstalledLangIDs;
            // EndUpdate sits in finally so the combo box resumes drawing even if filling it
            // throws.
            comboBoxLanguage.BeginUpdate();
            
            try
            {
                comboBoxLanguage.Items.AddRange(spellchecker.InstalledLanguages);
                 comboBoxLanguage.SelectedItem = SpellChecker.Language;
            }
            finally
            {
                comboBoxLanguage.EndUpdate();
            }
          
            // This replaces the tooltip loaded from the form resources with the one from
            // Properties.Resources.
            this.toolTip.SetToolTip(checkBoxHideErrors, Properties.Resources.HideSpellingErrorsTooltip);
           
          

           // This reset must stay last so the changes made above are not reported as edits.
           modified = false;
        }

        private void SpellingOptions_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

     

        #region Event Handlers

        /// <summary>
        /// The designer sets the OK button's DialogResult to None, so the form stays open on click;
        /// the form closes only when this handler sets DialogResult after validation succeeds.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (!ValidateData())
                return;

            SpellChecker.HideErrors = checkBoxHideErrors.Checked;
            SpellChecker.IgnoreAllCappedWords = checkBoxIgnoreUppercase.Checked;
            SpellChecker.IgnoreMixedDigits = checkBoxIgnoreNumbers.Checked;
            SpellChecker.IgnoreDomainNames = checkBoxIgnoreAddresses.Checked;
            SpellChecker.IgnoreCappedWords = checkBoxIgnoreCapitalized.Checked;
            SpellChecker.IgnoreMixedCase = checkBoxIgnoreMixedCase.Checked;
            SpellChecker.ReportDoubledWords = checkBoxReportDoubledWords.Checked;
            SpellChecker.CaseSensitive = checkBoxCaseSensitive.Checked;
            SpellChecker.SuggestPhonetic = checkBoxPhonetic.Checked;
            SpellChecker.SuggestTypographical = checkBoxTypographical.Checked;
            SpellChecker.AutoCorrect = checkBoxAutoCorrect.Checked;
            SpellChecker.SuggestSplitWords = checkBoxSuggestSplitWords.Checked;
            SpellChecker.AllowAccentedCaps = checkBoxAccented.Checked;
            SpellChecker.IgnoreHTMLMarkups = checkBoxHTML.Checked;
            // Both split options are set to false on every save, and no control on the form shows
            // them.
            SpellChecker.SplitWords = false;
            SpellChecker.SplitContractedWords = false;

            // If nothing is selected, the current language ID is kept.
            if (comboBoxLanguage.SelectedItem!=null)
                SpellChecker.LangID = SpellChecker.GetLangID(comboBoxLanguage.SelectedItem.ToString());



            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Only the controls change here, and nothing is saved until OK. Each check box that
        /// actually flips sets modified through its handler.
        /// </summary>
        private void buttonDefaults_Click(object sender, System.EventArgs e)
        {
            checkBoxHideErrors.Checked = false;
            checkBoxIgnoreUppercase.Checked = true;
            checkBoxIgnoreNumbers.Checked = true;
            checkBoxIgnoreAddresses.Checked = true;
            checkBoxIgnoreCapitalized.Checked = false;
            checkBoxIgnoreMixedCase.Checked = false;
            checkBoxReportDoubledWords.Checked = true;
            checkBoxCaseSensitive.Checked = true;
            checkBoxPhonetic.Checked = false;
            checkBoxTypographical.Checked = true;
            checkBoxAutoCorrect.Checked = true;
            checkBoxSuggestSplitWords.Checked = false;
            checkBoxAccented.Checked = true;
            checkBoxHTML.Checked = false;
            var previousLanguage = comboBoxLanguage.SelectedItem;
            // SelectionChangeCommitted does not fire for a selection made in code, so the language
            // change is compared by hand below.
            comboBoxLanguage.SelectedItem = SpellChecker.GetLanguage(0x616d);
            if (!Object.Equals(previousLanguage, comboBoxLanguage.SelectedItem))
                modified = true;
        }

        /// <summary>
        /// At least one kind of suggestion must stay on. If both the phonetic and typographical
        /// boxes are cleared, a warning is shown and the form stays open.
        /// </summary>
        private Boolean ValidateData()
        {
            if (!checkBoxPhonetic.Checked && !checkBoxTypographical.Checked)
            {
                MessageBoxEx.ShowWarning(Properties.Resources.PhoneticMessage);
                return false;
            }
            return true;
        }

        private void CheckBox_CheckedChanged(Object sender, EventArgs e)
        {
            modified = true;
        }

        private void comboBoxLanguage_SelectionChangeCommitted(Object sender, System.EventArgs e)
        {
            // SelectionChangeCommitted fires only for user selections, so the programmatic
            // selection in Load does not mark the form modified; Defaults marks it itself.
            modified = true;
        }

        private void buttonAutoCorrect_Click(Object sender, EventArgs e)
        {
            // The current box state is applied to the setting for a while so the sub-dialog sees
            // the user's unsaved choice. The old value is restored if the sub-dialog is cancelled.
            var value = SpellChecker.AutoCorrect;
            SpellChecker.AutoCorrect = checkBoxAutoCorrect.Checked;

            if (spellchecker.ShowAutoCorrectOptions())
            {
                // After an accepted sub-dialog, the box mirrors whatever AutoCorrect value the
                // sub-dialog left.
                checkBoxAutoCorrect.Checked = SpellChecker.AutoCorrect;
                modified = true;
            }
            else
            {
                SpellChecker.AutoCorrect = value;
                
            }
        }

        private void checkBoxAutoCorrect_CheckedChanged(Object sender, EventArgs e)
        {
            modified = true;
            // The options button is enabled only while AutoCorrect is checked, and it follows
            // every change to the box, including changes made by Load and Defaults.
            buttonAutoCorrect.Enabled = checkBoxAutoCorrect.Checked;
            
        }
        #endregion
    }
}
