/*
 * Bundles the services, buttons and commands that the triggers list needs into one object, so a
 * view can take a single dependency and reach each collaborator through a read-only property. The
 * constructor only stores what it receives and calls nothing on it, so the order of the
 * assignments has no effect. The class neither replaces nor disposes any of these objects.
 */
using System.Windows.Input;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Zaldaren.Undo;
using Autofac.Features.OwnedInstances;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggersListViewModel
    {
        public DeleteButton DeleteButton { get; }

        public EditButton EditButton { get; }

        public NewButton NewButton { get; }

        public ICurrentViewProvider CurrentViewProvider {get;}

        public TriggerPanelKeyHandler TriggerPanelKeyHandler { get; }

        public ITriggerClipboard TriggerClipboard { get; }

        public ITriggerGroupManager TriggerGroupManager { get; }

        public ISelection Selection { get; }

        public ITriggerWizardLauncher WizardLauncher { get; }

        public ISelectionSynchronizer SelectionSynchronizer { get; }

        /// <summary>
        /// Typed as ICommand so a view can bind it directly; the constructor receives the concrete
        /// MoveUpCommand and MoveDownCommand types.
        /// </summary>
        public ICommand MoveTriggerUpCommand { get; }

        public ICommand MoveTriggerDownCommand { get; }

        public IPanelSections PanelSections { get; }

        public ITriggersMultiSelect TriggersMultiSelect { get;  }

        /// <summary>
        /// Internal rather than public, unlike the other properties, so only code in this assembly
        /// or its friend assemblies can reach it.
        /// </summary>
        internal TriggerItemAdornerViewModel TriggerItemAdornerViewModel { get; }

        public ITriggersUndoManager TriggersUndoManager { get; }

        public ILegacyAnalytics Analytics { get; }

        /// <summary>
        /// Each argument is stored unchanged and none is checked for null, so a null dependency
        /// only shows up when a caller uses that property.
        /// </summary>
        public TriggersListViewModel(
            ITriggerGroupManager triggerGroupManager,
            ITriggerWizardLauncher triggerWizardLauncher,
            ISelection selection,
            ISelectionSynchronizer selectionSynchronizer,
            NewButton newButton,
            DeleteButton deleteButton,
            EditButton editButton,
            MoveDownCommand moveDownCommand,
            MoveUpCommand moveUpCommand,
            ITriggerClipboard triggerClipboard,
            TriggerPanelKeyHandler triggerPanelKeyHandler,
            TriggerEventObserver triggerEventObserver,
            IPanelSections panelSections,
            ITriggersMultiSelect triggersMultiSelect,
            TriggerItemAdornerViewModel triggerItemAdornerViewModel,
            ITriggersUndoManager triggersUndoManager,
            ILegacyAnalytics analytics,
            ICurrentViewProvider currentViewProvider)
        {
            TriggerGroupManager = triggerGroupManager;
            Selection = selection;
            DeleteButton = deleteButton;
            SelectionSynchronizer = selectionSynchronizer;
            WizardLauncher = triggerWizardLauncher;
            EditButton = editButton;
            // The down and up commands go to their matching properties; swapping these two lines
            // would reverse the move actions.
            MoveTriggerDownCommand = moveDownCommand;
            MoveTriggerUpCommand = moveUpCommand;
            TriggerClipboard = triggerClipboard;
            TriggerPanelKeyHandler = triggerPanelKeyHandler;
            NewButton = newButton;
            PanelSections = panelSections;
            TriggersMultiSelect = triggersMultiSelect;
            TriggerItemAdornerViewModel = triggerItemAdornerViewModel;
            TriggersUndoManager = triggersUndoManager;
            Analytics = analytics;
            CurrentViewProvider = currentViewProvider;
        }
    }
}
