/*
 * Provides the editing hyperlink the quiz triggers use to choose a results slide. LoadBranchList
 * fills the trigger control with each scene followed by those of its slides whose interaction is a
 * results shape. Save reads the selected item's Guid and writes it into the trigger's custom
 * action data inside one named transaction. The four sealed subclasses add nothing but their type.
 */
using System.Collections.Generic;
using System.Web;
using System.Drawing;

using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Properties;
using Zaldaren.Collections;
using ElbeLia.Slides;

namespace ElbeLia.Triggers
{
    public class TriggerQuizHyperlinkBase : TriggerGuidHyperlink
    {
        public TriggerQuizHyperlinkBase(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {}

        /// <summary>
        /// Returns false and changes nothing when no item is selected.
        /// </summary>
        public override bool Save(ITriggerControl control)
        {
            var item = control.SelectedItem;
            if (item != null)
            {
                // The transaction is named after the trigger's action description, so the change
                // can be undone as one step.
                StartTransaction(string.Format(Zaldaren.Design.Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
                try
                {
                    // Reads the "Guid" property of the selected object, which may be a scene or a
                    // slide, since both are listed.
                    Trigger.Data.CustomActionData.Guid = GetObjectProperty(item.Object, "Guid");
                }
                finally
                {
                    // In finally, so the transaction is closed even if reading the property
                    // throws.
                    EndTransaction(control.Change);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// A null branch list leaves the control unchanged.
        /// </summary>
        protected override void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents)
        {
            if (branchList == null)
            {
                return;
            }

            // Entries that are not scenes are skipped, together with any slides they hold.
            foreach (var obj in branchList.List)
            {
                var s = obj as IScene;
                if (s != null)
                {
                    // Each scene is added before its slides, so results slides appear grouped
                    // under their scene.
                    control.Add(new TriggerComboItem(this, s, s.DisplayName, true, true));

                    foreach ( var slide in s.Slides)
                    {
                        var ss = slide as IStorylineSlideBase;
                        // Only storyline slides whose interaction is a results shape are offered,
                        // since the quiz actions target results slides.
                        if ( ss != null && ss.GetInteraction() is Shapes.Interactions.IResultsInteractionShape)
                        {
                            control.Add(new TriggerComboItem(this, slide, slide.DisplayName));
                        }
                    }
                }
            }
        }
    }

    public sealed class TriggerQuizPrintHyperlink : TriggerQuizHyperlinkBase
    {
        public TriggerQuizPrintHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {}
    }

    public sealed class TriggerQuizResetHyperlink : TriggerQuizHyperlinkBase
    {
        public TriggerQuizResetHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {}
    }

    public sealed class TriggerQuizReviewHyperlink : TriggerQuizHyperlinkBase
    {
        public TriggerQuizReviewHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {}
    }

    public sealed class TriggerQuizSubmitHyperlink : TriggerQuizHyperlinkBase
    {
        public TriggerQuizSubmitHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {}
    }
}
