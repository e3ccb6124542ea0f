/*
 * Adapts one Likert scale label to the grid list item contract, so the label shows and edits as a
 * single text cell. Text is pushed into one reused cell value whenever Values is read, and edits
 * that arrive through OnItemEvent on that same value are written back to Text.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    internal sealed class LikertScaleItemTranslator : DisposableBase, IGridListItem
    {
        #region Private Variables

        public static readonly string TextId = "text";

        private  GridListItemValue glivText = new GridListItemValue(TextId);

        #endregion
        #region Constructors

        public LikertScaleItemTranslator(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// The answer must also implement IChoice, because its Text seeds the label; otherwise the
        /// cast throws before Answer is stored.
        /// </summary>
        public LikertScaleItemTranslator(IAnswerItem answer)
            : this(((IChoice)answer).Text)
        {
       
            this.Answer = answer;
        }
        #endregion
        #region Public Properties

        public IAnswerItem Answer { get; set; }
        public string Text { get; set; } = string.Empty;

        #endregion
        #region IGridListItem Members

        public GridListItemLinkType Link
        {
            get { return GridListItemLinkType.none; }
            set { }
        }

        public bool Visible
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Copies the current Text into the one cell value on every read, so the grid sees the
        /// latest label while OnItemEvent can still recognise that value by reference.
        /// </summary>
        public GridListItemValues Values
        {
            get
            {
                glivText.Value = this.Text;
                return new GridListItemValues(new GridListItemValue[] { glivText });
            }
        }

        /// <summary>
        /// Items with the same text report the same ID.
        /// </summary>
        public string ID
        {
            get { return this.Text; }
        }

        /// <summary>
        /// Only events on the text cell are applied, and their value is cast to string; the event
        /// type and extra values are ignored.
        /// </summary>
        public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
        {
            if (val == glivText)
            {
                this.Text = (string)val.Value;
            }
        }

        #endregion

        #region Dispose Implmentation

        protected override void DisposeManagedResources()
        {
            // GridlistItemValues track change events and need to be disposed
            if (glivText != null)
            {
                this.glivText.Dispose();
                this.glivText = null;
            }
        }

        protected override void DisposeUnmanagedResources()
        {

        }

        #endregion

    }
}
