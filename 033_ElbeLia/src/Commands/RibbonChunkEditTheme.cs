/*
 * Edit Theme ribbon command that rechecks its state when the current slide changes. It hides
 * itself while an exSlideView is in Feedback master strip mode.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Controls;
using Zaldaren.Design;
using Zaldaren.Resources.Properties;
using Microsoft.VisualStudio.Threading;
using ElbeLia.Shapes;
using Zaldaren.Enums;
using Zaldaren.Drawing;
using Zaldaren.Windows;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using Zaldaren.Collections;
using System.Drawing.Drawing2D;
using Resources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands
{
    internal sealed class RibbonChunkEditTheme : RibbonChunkCommand
    {
        internal RibbonChunkEditTheme()
        {
            // Plain assignment sets slide changes as this command's only events, unlike the |=
            // used by some sibling commands.
            Events = ProjectEvent.CurrentSlideChanged;
        }

        public override string Text => Resources.EditTheme;

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // When SlideView is not an exSlideView, Visible keeps whatever value base.OnUpdate
            // gave it.
            if (SlideView is exSlideView view)
            {
                Visible = view.Mode != SlideMasterStripMode.Feedback;
            }
        }
    }
}
