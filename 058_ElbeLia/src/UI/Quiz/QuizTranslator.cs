using System.Collections.Generic;
using System.Linq;
using Zaldaren;
using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms;
using ElbeLia.UI.Interaction.FormView;

namespace ElbeLia.UI.Quiz
{
    /// <summary>
    /// Grid group of one quiz: its question slides, which Commit writes back into the quiz.
    /// </summary>
    public sealed class QuizTranslator : IGridListGroup
    {
        private readonly List<IGridListItem> items = new List<IGridListItem>();

        public QuizTranslator(IQuiz quiz)
        {
            Quiz = quiz;
        }

        public IQuiz Quiz { get; }

        public void AddItem(GridListSlideTranslator t)
        {
            items.Add(t);
        }

        /// <summary>
        /// The listed slides become the quiz's questions; the quiz's other questions are taken out.
        /// </summary>
        public void Commit()
        {
            var listed = items.OfType<GridListSlideTranslator>().Select(t => t.Slide.Guid).ToList();
            var removed = Quiz.GetQuestionIDs().Where(id => !listed.Contains(id)).Select(id => (id, false));
            Quiz.SetQuestionIDs(removed.Concat(listed.Select(id => (id, true))).ToList());
        }

        public IGridListItem[] GridListItems => items.ToArray();

        public string ID => Quiz.UniqueKey;

        public IGridListItem AddItem()
        {
            return null;
        }

        public Zaldaren.Drawing.Text.GdiFont DefaultRTFFont => Zaldaren.Drawing.Text.GdiFont.FromFont(System.Windows.Forms.Control.DefaultFont);

        public System.Drawing.Color DefaultRTFColor => System.Drawing.Color.Black;

        public Zaldaren.Drawing.Text.GdiFont AlternateRTFFont => Zaldaren.Drawing.Text.GdiFont.FromFont(System.Windows.Forms.Control.DefaultFont);

        public System.Drawing.Color AlternateRTFColor => System.Drawing.Color.Black;

        public void RemoveItem(IGridListItem item)
        {
            items.Remove(item);
        }

        public bool Randomize
        {
            get => false;
            set
            {
            }
        }

        public int IncludeCount
        {
            get => items.Count;
            set
            {
            }
        }

        public string Title
        {
            get => Quiz.Name;
            set => Quiz.Name = value;
        }

        public bool Expanded
        {
            get => true;
            set
            {
            }
        }
    }
}
