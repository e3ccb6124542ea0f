/*
 * Opens the trigger wizard to create a trigger, edit one or edit a hyperlink trigger. When the
 * TriggersV2Wizard feature is available, it resolves the newer wizard view from the Autofac
 * container; otherwise it uses the legacy TriggerWizard dialogs. Every path runs inside
 * triggerList.BeginUpdate(), whose scope ends when the dialog returns, even on an exception. Edits
 * act on the selected trigger unless one is passed in.
 */
using System.Linq;
using System.Windows.Input;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerWizardLauncher : ITriggerWizardLauncher
    {
        private readonly ISelection selection;
        private readonly IProjectProvider projectProvider;
        private readonly ITriggerList triggerList;
        private readonly TriggerWrapper.Factory triggerWrapperFactory;

        /// <summary>
        /// Reads through the selection, so a current trigger is required; with none, this throws
        /// NullReferenceException.
        /// </summary>
        private bool UseCustomEditor
        {
            get
            {
                return this.SelectedTrigger.LegacyTrigger.HasCustomEditor;
            }
        }

        private ITrigger SelectedTrigger
        {
            get { return this.selection.CurrentTrigger; }
        }

        /// <summary>
        /// Evaluated from the live keyboard state each time a launch method checks it, and always
        /// false in a build that is neither developer nor debug.
        /// </summary>
        private static bool ForceLegacy
        {
            get
            {
                // If user is holding CTRL but not K
                return Keyboard.IsKeyDown(Key.LeftCtrl)
                       && !Keyboard.IsKeyDown(Key.K)
                       && (BuildConfiguration.IsDeveloper || BuildConfiguration.IsDebug);
            }
        }

        public TriggerWizardLauncher(
            ISelection selection,
            IProjectProvider projectProvider,
            ITriggerList triggerList,
            TriggerWrapper.Factory triggerWrapperFactory)
        {
            this.selection = selection;
            this.projectProvider = projectProvider;
            this.triggerList = triggerList;
            this.triggerWrapperFactory = triggerWrapperFactory;
        }

        public void LaunchCreate()
        {
            if (Features.TriggersV2Wizard.IsAvailable() && !ForceLegacy)
            {
                using (this.triggerList.BeginUpdate())
                {
                    ContainerFactoryBase.Container.Resolve<ITriggerWizardView>().CreateNew(MainFormBase.Current);
                }
            }
            else
            {
                this.LaunchLegacyCreate();
            }
        }

        /// <summary>
        /// Returns true only when the wizard produced a trigger whose ITrigger is not null; that
        /// trigger is wrapped and becomes the current selection. Otherwise it returns false and
        /// leaves the selection unchanged.
        /// </summary>
        public bool LaunchLegacyCreate()
        {
            using (this.triggerList.BeginUpdate())
            {
                // The first selected shape is the provider when it implements ITriggerProvider.
                // With no selection, or a first shape that does not implement it, the current
                // slide is used.
                var provider =
                    this.projectProvider.CurrentSlideBase.SelectedShapes.FirstOrDefault() as ITriggerProvider
                    ?? this.projectProvider.CurrentSlideBase;

                var trigger = TriggerWizard.ShowNewTriggerWizard(provider);

                if (trigger != null)
                {
                    if (trigger.ITrigger == null)
                    {
                        return false;
                    }
                    this.selection.CurrentTrigger = this.triggerWrapperFactory(trigger, null, null);
                }

                return trigger != null;
            }
        }

        /// <summary>
        /// A trigger with its own custom editor always gets it, whatever the feature flag or
        /// ForceLegacy say.
        /// </summary>
        public void LaunchEdit()
        {
            if (this.UseCustomEditor)
            {
                this.LaunchCustomEditor();
            }
            else
            {
                if (Features.TriggersV2Wizard.IsAvailable() && !ForceLegacy)
                {
                    using (this.triggerList.BeginUpdate())
                    {
                        ContainerFactoryBase.Container.Resolve<ITriggerWizardView>().Edit(
                            this.SelectedTrigger, MainFormBase.Current);
                    }
                }
                else
                {
                    this.LaunchLegacyEdit();
                }
            }
        }

        /// <summary>
        /// Checks only the feature flag, so ForceLegacy never switches this overload to the legacy
        /// wizard. The passed trigger is wrapped with null for the factory's other two arguments.
        /// </summary>
        public void LaunchEdit(Trigger trigger)
        {
            if (Features.TriggersV2Wizard.IsAvailable())
            {
                using (this.triggerList.BeginUpdate())
                {
                    ContainerFactoryBase.Container.Resolve<ITriggerWizardView>()
                                        .Edit(this.triggerWrapperFactory(trigger, null, null), MainFormBase.Current);
                }
            }
            else
            {
                this.LaunchLegacyEdit(trigger);
            }
        }

        /// <summary>
        /// Returns the result of whichever dialog runs; the update scope ends before the caller
        /// receives it.
        /// </summary>
        public bool LaunchHyperlink(ITriggerProvider triggerProvider, HyperLinkTrigger hyperlinkTrigger, IHyperlink hyperlink)
        {
            if (Features.TriggersV2Wizard.IsAvailable() && !ForceLegacy)
            {
                using (this.triggerList.BeginUpdate())
                {
                    return ContainerFactoryBase.Container.Resolve<ITriggerWizardView>()
                                               .EditHyperlink(
                                                   triggerProvider, hyperlinkTrigger, hyperlink, MainFormBase.Current);
                }
            }

            return this.LaunchLegacyHyperlink(triggerProvider, hyperlinkTrigger, hyperlink);
        }

        private void LaunchCustomEditor()
        {
            using (this.triggerList.BeginUpdate())
            {
                this.SelectedTrigger.LegacyITrigger.Edit();
            }
        }

        /// <summary>
        /// With no trigger passed, edits the selected trigger's legacy trigger. The provider
        /// argument is its ITrigger cast with as, so it is null when that object is not an
        /// ITriggerProvider.
        /// </summary>
        private void LaunchLegacyEdit(Trigger trigger = null)
        {
            using (this.triggerList.BeginUpdate())
            {
                var current = trigger ?? this.SelectedTrigger.LegacyTrigger;

                TriggerWizard.ShowEditTriggerWizard(
                    current.ITrigger as ITriggerProvider,
                    current,
                    current.CanChangeProvider,
                    current.UserControl,
                    false,
                    true);

                //dispose user controls for performance
                current.DisposeUserContols();
            }
        }

        private bool LaunchLegacyHyperlink(ITriggerProvider triggerProvider, HyperLinkTrigger hyperlinkTrigger, IHyperlink hyperlink)
        {
            using (this.triggerList.BeginUpdate())
            {
                return TriggerWizard.ShowHyperlinkDialog(triggerProvider, hyperlinkTrigger, hyperlink);
            }
        }
    }
}
