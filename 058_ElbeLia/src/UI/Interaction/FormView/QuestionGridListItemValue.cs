/*
 * A grid list value for a question row whose image always comes from the shared slide translator,
 * while also holding the interaction shape it belongs to.
 */
using System.Drawing;

using Zaldaren.Windows.Forms;
using ElbeLia.Shapes;


namespace ElbeLia.UI.Interaction.FormView
{
    public sealed class QuestionGridListItemValue : GridListItemValue
    {
        /// <summary>
        /// Supplies the display image; set once in the constructor.
        /// </summary>
        private readonly GridListSlideTranslator translator;

        public QuestionGridListItemValue(string dataID, GridListSlideTranslator translator)
            : base(dataID)
        {
            this.translator = translator;
        }

        public IInteractionBaseShape Interaction { get; set; }

        public override Image Image
        {
            get
            {
                // Read from the translator each time, so it follows later changes to the
                // translator's image.
                return this.translator.GridListDisplayImage;
            }
            set
            {
                // Stores the value on the base, though the getter above still returns the
                // translator's image.
                base.Image = value;
            }
        }
    }
}
