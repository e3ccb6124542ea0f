/*
 * Bundles the trigger list's collaborators as read-only properties for the view to reach. These
 * include the group manager, the selection and its synchronizer, the buttons, the clipboard, the
 * key handler and the move commands. The constructor only stores the references it receives and
 * holds no logic or state of its own.
 */
using System.Windows.Input;
using Zaldaren.Design.Triggers;
using JetBrains.Annotations;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggersListViewModel
    {
        [NotNull]
        public ICurrentTriggerProvider CurrentTriggerProvider { get; }

        [NotNull]
        public DeleteButton DeleteButton { get; }

        [NotNull]
        public EditButton EditButton { get; }

        [NotNull]
        public NewButton NewButton { get; }       
      
        [NotNull]
        public TriggerPanelKeyHandler TriggerPanelKeyHandler { get; }
        
        [NotNull]
        public TriggerClipboard TriggerClipboard { get; }

        [NotNull]
        public ComboGrouping ComboGrouping { get; }     

        [NotNull] 
        public ITriggerGroupManager TriggerGroupManager { get; }    

        [NotNull]
        public ISelection Selection { get; }

        [NotNull]
        public ITriggerWizardLauncher WizardLauncher { get; }
        
        [NotNull]
        public ITriggerList TriggerList { get; }

        [NotNull]
        public ISelectionSynchronizer SelectionSynchronizer { get; }

        /// <summary>
        /// Exposed as WPF ICommand, so callers go through Execute and CanExecute without depending
        /// on the concrete MoveUpCommand type.
        /// </summary>
        [NotNull]
        public ICommand MoveTriggerUpCommand { get; }

        /// <summary>
        /// Holds the MoveDownCommand passed in, typed as ICommand like the up command.
        /// </summary>
        [NotNull] 
        public ICommand MoveTriggerDownCommand { get; }

        /// <summary>
        /// The NotNull annotations are not checked here; a null argument is stored as given and
        /// only fails when a caller uses that property.
        /// </summary>
        public TriggersListViewModel([NotNull] ITriggerGroupManager triggerGroupManager, [NotNull] ICurrentTriggerProvider currentTriggerProvider,
            [NotNull] ITriggerWizardLauncher triggerWizardLauncher,
            [NotNull] ITriggerList triggerList, [NotNull] ISelection selection,
            [NotNull] ISelectionSynchronizer selectionSynchronizer,
            [NotNull] NewButton newButton, [NotNull] DeleteButton deleteButton, [NotNull] EditButton editButton,
            [NotNull] MoveDownCommand moveDownCommand,
            [NotNull] MoveUpCommand moveUpCommand,
            [NotNull] TriggerClipboard triggerClipboard,
            [NotNull] TriggerPanelKeyHandler triggerPanelKeyHandler, [NotNull] ComboGrouping comboGrouping,
            [NotNull] TriggerEventObserver triggerEventObserver)
        {
            // Assignments have no side effects, so their order does not matter.
            TriggerGroupManager = triggerGroupManager;
            Selection = selection;
            CurrentTriggerProvider = currentTriggerProvider;
            DeleteButton = deleteButton;
            ComboGrouping = comboGrouping;
            SelectionSynchronizer = selectionSynchronizer;
            WizardLauncher = triggerWizardLauncher;
            TriggerList = triggerList;           
            EditButton = editButton;
            // Move down and move up arrive in that order and are stored under their ICommand
            // names.
            MoveTriggerDownCommand = moveDownCommand;
            MoveTriggerUpCommand = moveUpCommand;
            TriggerClipboard = triggerClipboard;
            TriggerPanelKeyHandler = triggerPanelKeyHandler;
            NewButton = newButton;
        }
    }
}
