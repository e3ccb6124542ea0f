/*
 * Shortcut designer that applies member-generation defaults to new components and offers a "Find
 * Target" verb that selects the shortcut's target.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Zaldaren.Ribbon.Design
{
    internal class ShortcutDesigner : WidgetDesigner
    {
        [Obsolete]
        public override void OnSetComponentDefaults()
        {
            SetDefaultGenerateMember();
        }

        private DesignerVerbCollection customVerbs;

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The verb is built once and added to the base collection on first access, so
                // later reads do not add duplicates.
                if (customVerbs == null)
                {
                    customVerbs = new DesignerVerbCollection(new DesignerVerb[] {
                        new DesignerVerb("Find Target", new EventHandler(OnSelectTarget)) });

                    base.Verbs.AddRange(customVerbs);
                }
                return base.Verbs;
            }
        }

        private Items.Shortcut Shortcut => Component as Items.Shortcut;

        private void OnSelectTarget(object sender, EventArgs e)
        {
            ISelectionService selectionSvc = (ISelectionService)GetService(typeof(ISelectionService));
            // This selects whatever Target holds at the moment of the click.
            selectionSvc.SetSelectedComponents(new object[] { Shortcut.Target });
        }
    }
}
