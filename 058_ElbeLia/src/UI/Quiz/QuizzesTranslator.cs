/*
 * Presents a story's quizzes to a grid list as a project whose groups are QuizTranslator objects,
 * which callers add and remove. The same object also acts as a single group. It exposes each quiz
 * translator as an item and reports the story's title and unique key. It answers the other group
 * settings with fixed values or NotSupportedException. Commit passes through to every held
 * translator in insertion order.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms;

namespace ElbeLia.UI.Quiz
{
    public sealed class QuizzesTranslator : IGridListProject, IGridListGroup
    {
        private readonly Story story;

        /// <summary>
        /// Only AddQuiz adds to this list, so every entry is a QuizTranslator, which the casts in
        /// QuizExists and Commit rely on.
        /// </summary>
        private readonly List<IGridListGroup> groups = new List<IGridListGroup>();

        public QuizzesTranslator( Story story )
        {
            this.story = story;
            Load();
        }

        private void Load()
        {
        }

        private bool QuizExists( IQuiz quiz )
        {
            foreach ( IGridListGroup tran in groups )
                if ( ((QuizTranslator) tran).Quiz == quiz )
                    return true;

            return false;
        }

        public void Commit()
        {
            foreach ( IGridListGroup tran in groups )
                ((QuizTranslator) tran).Commit();
        }

        public string Title
        {
            // The title comes from GetTitle called with true, and assigning Title has no effect.
            get => story.GetTitle( true );
            set { }
        }

        /// <summary>
        /// ToArray gives a new copy on each read, so changing the returned array does not change
        /// the held groups.
        /// </summary>
        public IGridListGroup[] GridListGroups => groups.ToArray();

        public void AddQuiz( QuizTranslator qt )
        {
            groups.Add( qt );
        }

        public void RemoveQuiz( QuizTranslator qt )
        {
            groups.Remove( qt );
        }

        public IGridListItem[] GridListItems
        {
            get
            {
                List<IGridListItem> items = new List<IGridListItem>();

                // The as cast yields null for any group that is not also an IGridListItem, so the
                // array keeps one entry per group, possibly null.
                foreach ( IGridListGroup tran in groups )
                    items.Add( tran as IGridListItem );

                return items.ToArray();
            }
        }

        public string ID => story.UniqueKey;

        /// <summary>
        /// Returns null, so quizzes reach this object only through AddQuiz.
        /// </summary>
        public IGridListItem AddItem()
        {
            return null;
        }

        #region IGridListGroup Members

        /// <summary>
        /// Not Supported.
        /// </summary>
        public System.Drawing.Color DefaultRTFColor => System.Drawing.Color.Black;

        /// <summary>
        /// Not Supported.
        /// </summary>
        public Zaldaren.Drawing.Text.GdiFont AlternateRTFFont => Zaldaren.Drawing.Text.GdiFont.FromFont(System.Windows.Forms.Control.DefaultFont);
        /// <summary>
        /// Not Supported.
        /// </summary>
        public System.Drawing.Color AlternateRTFColor => System.Drawing.Color.Black;

        #endregion

        public void RemoveItem( IGridListItem item )
        {
            throw new NotSupportedException();
        }

        public bool Randomize
        {
            get => false;
            set => throw new NotSupportedException();
        }

        public Zaldaren.Drawing.Text.GdiFont DefaultRTFFont => Zaldaren.Drawing.Text.GdiFont.FromFont(System.Windows.Forms.Control.DefaultFont);

        /// <summary>
        /// Both accessors throw, so grid code must not read or set the include count of this group.
        /// </summary>
        public int IncludeCount
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public bool Expanded
        {
            // Always reports expanded; changing it throws.
            get => true;
            set => throw new NotSupportedException();
        }

    }
}
