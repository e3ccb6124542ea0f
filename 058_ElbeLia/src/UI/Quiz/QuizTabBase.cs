/*
 * Base user control for quiz tabs that fills its parent and calls the overridable LoadData once
 * the control has loaded; SaveData is an empty hook.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace ElbeLia.UI.Quiz
{
    public class QuizTabBase : BaseUserControl
    {
        public QuizTabBase()
        {
            Dock = DockStyle.Fill;
        }

        protected override void OnLoad( EventArgs e )
        {
            base.OnLoad( e );

            LoadData();
        }

        public virtual void SaveData()
        {
        }

        public virtual void LoadData()
        {
        }
    }
}
