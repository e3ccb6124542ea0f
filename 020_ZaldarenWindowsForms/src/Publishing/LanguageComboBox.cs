/*
 * Shows a checked drop-down of publish languages: an "all languages" item first, then one
 * LanguageItem per language with the primary language sorted to the top. Check states are seeded
 * from the target's Languages. Each time the list closes, the checked languages are written back
 * to the target, and the closed box shows a prompt, a single name or a count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Publishing
{
    public sealed class LanguageComboBox : MetroCheckedComboBox
    {
        private IPublishTargetBase target;

        /// <summary>
        /// Stores the target on every call but fills the items only once; later calls just switch
        /// the target.
        /// </summary>
        public void AddLanguages(ILanguages languages, IPublishTargetBase target)
        {
            this.target = target;

            if (this.ItemCount > 0)
                return;

            var defaultLanguage = languages.PrimaryLanguage;
            // The primary language gets an empty sort key, so it sorts first. It is checked, and
            // cannot be unchecked, when the target must publish it.
            var l = languages.OrderBy(lang => !defaultLanguage.Equals(lang) ? lang.DisplayName : string.Empty).ToList()
                .Select(lang => new LanguageItem(lang)
                    {CheckState = target.Languages.Contains(lang) || (target.MustPublishPrimaryLanguage && object.Equals(lang, defaultLanguage)) ? CheckState.Checked : CheckState.Unchecked,
                        CanCheck = !target.MustPublishPrimaryLanguage || !object.Equals(lang, defaultLanguage)                    
                    })
                .ToArray();

            // The all-languages item sits at index 0 and the languages start at 1, which is why
            // OnDrawItem and PaintDescription test those indexes.
            this.Items.Add(new AllLanguagesItem(l));
            this.Items.AddRange(l);
        }

        protected override string CalculateText()
        {
            // Only LanguageItem entries are counted, so the all-languages item never adds to the
            // total. Three checked languages give the formatted count text.
            var checkedLanguages = this.Items.OfType<LanguageItem>().Where(item => item.CheckState == CheckState.Checked).ToList();

            if (checkedLanguages.Count == 0)
                return Properties.Resources.PublishSelectALanguage;

            if (checkedLanguages.Count == 1)
                return checkedLanguages.First().Description;

            return string.Format(Properties.Resources.PublishLanguageCount, checkedLanguages.Count);
        }

        protected override void PaintDescription(DrawItemEventArgs e)
        {
            base.PaintDescription(e);

            // Index 1 is the primary language; the source-language note is drawn just after its
            // name, grey unless the row is selected or hot.
            if (e.Index == 1)
            {
                using (var searchFieldFont = CreateFont())
                {
                    int styleWidth = TextRenderer.MeasureText(GetItemDescription(e), searchFieldFont).Width + this.TextOffset - 3;

                    Rectangle rect = new Rectangle(e.Bounds.Left + styleWidth, e.Bounds.Top, e.Bounds.Width - styleWidth - 4, e.Bounds.Height);

                    MetroRenderer.DrawText(e.Graphics, Properties.Resources.PublishLanguageSource, searchFieldFont, rect,
                        (e.State & (DrawItemState.Selected | DrawItemState.HotLight)) != 0 ? this.TextColor : Color.Gray, CreateTextFormatFlags(DrawItemState.None, ContentAlignment.MiddleLeft));
                }
            }
        }

        protected override Rectangle GetItemDescriptionRectangle(DrawItemEventArgs e)
        {
            var descriptionRect = base.GetItemDescriptionRectangle(e);
            // Moves the description down one pixel.
            descriptionRect.Y++;

            return descriptionRect;
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            // Runs on every close, even if nothing changed. AddLanguages must have been called
            // first so that target is set.
            this.target.Languages = this.SelectedLanguages;
        }

        /// <summary>
        /// Builds a new list on each read, in item order, so the primary language comes first.
        /// </summary>
        public IList<ILanguage> SelectedLanguages => this.Items.OfType<LanguageItem>()
            .Where(item=>item.CheckState == CheckState.Checked).Select(item => item.Language).ToList();

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            // The divider under the all-languages row is drawn only while the row is not hot.
            if (e.Index == 0 && (e.State & DrawItemState.HotLight) == 0)
            {
                using (var p = new Pen(MetroTheme.ColorTable.TextBoxBorderColor, 1))
                {
                    e.Graphics.DrawLine(p, e.Bounds.Left + DividerLineMargin, e.Bounds.Bottom - 1, e.Bounds.Right - DividerLineMargin, e.Bounds.Bottom - 1);
                }
            }
        }

        private const int DividerLineMargin = 8;
    }

    /// <summary>
    /// Wraps one language as a 24-pixel checkable row whose Value is the language; CanCheck starts
    /// true.
    /// </summary>
    internal sealed class LanguageItem : IMetroCheckedComboBoxItem
    {
        public LanguageItem(ILanguage language)
        {
            this.Language = language;
        }

        public ILanguage Language { get; }

        public string Description => Language.DisplayName;

        public string Warning => string.Empty;

        public bool CanSelect => true;
        public bool IsHeader => false;

        public bool IsEnabled => true;
        public Image Image => null;

        public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

        public int ItemHeight => 24;
        public object Value => this.Language;
        public CheckState CheckState { get; set; }

        public bool CanCheck { get; set; } = true;
    }
}
