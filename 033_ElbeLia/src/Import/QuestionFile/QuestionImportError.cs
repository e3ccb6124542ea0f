/*
 * Represents one import error as a grid-list row with two cells. The description cell uses the
 * message as heading and the offending line's text as value, and the location cell holds that
 * line's location. Each instance gets its own Guid as ID, and item events are ignored.
 */
namespace ElbeLia.Import.QuestionFile
{
    using System;
    using Zaldaren.Enums;
    using ElbeLia.Forms.FormView.GridListTranslators;
    using ElbeLia.Properties;
    using Zaldaren.Windows.Forms;

    public sealed class QuestionImportError : IGridListItem
    {
        public const string DataIdErrorDescription = "errorDescription";
        public const string DataIdErrorLocation = "errorLocation";

        private Guid _guid = Guid.NewGuid();
        private bool _visible = true;
        private GridListItemValues itemValues;
        /// <summary>
        /// Both cells are created for each error and exposed through Values, so what the
        /// constructor writes into them is what the grid shows.
        /// </summary>
        private readonly QuestionGridListItemValue glivDescription = new QuestionGridListItemValue(DataIdErrorDescription, null);
        private readonly QuestionGridListItemValue glivLocation = new QuestionGridListItemValue(DataIdErrorLocation, null);

        public QuestionImportError(
            [System.ComponentModel.Localizable(true)] string errorText,
            ParsedQuestionItem sourceLine)
        {
            ErrorText = errorText;
            SourceLine = sourceLine;

            glivDescription.Heading = errorText;
            // Without a source line both cell values stay null and only the description heading
            // carries the message.
            if (sourceLine != null)
            {
                glivDescription.Value = sourceLine.Text;
                glivLocation.Value = sourceLine.Location;
            }
        }

        [System.ComponentModel.Localizable(true)]
        public string ErrorText { get; private set; }

        public ParsedQuestionItem SourceLine { get; private set; }

        /// <summary>
        /// Built on first read and cached, so every call returns the same collection holding the
        /// description cell and then the location cell.
        /// </summary>
        public GridListItemValues Values => itemValues ?? (itemValues = new GridListItemValues { glivDescription, glivLocation });

        public GridListItemLinkType Link { get; set; }

        public string ID => _guid.ToString();

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
        {
            // ignore
        }
    }
}
