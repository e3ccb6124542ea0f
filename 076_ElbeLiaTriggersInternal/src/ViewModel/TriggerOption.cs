/*
 * A selectable option in a trigger editor list, carrying display text, a group name and enabled
 * and selected flags; Select runs the callback given at construction. The undo manager provider is
 * resolved from the Autofac container on first use and kept in a field, so later reads reuse it.
 */
using Zaldaren.Configuration;
using Zaldaren.Undo;
using Autofac;
using System;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal class TriggerOption : NotifyPropertyChangedSource, ITriggerOption
    {
        private readonly Action selectedAction;

        public TriggerOption(string displayName, string editorGroup, bool isSelected, Action selectedAction, bool isEnabled = true)
        {
            this.selectedAction = selectedAction;
            IsEnabled = isEnabled;
            DisplayName = displayName;
            EditorGroup = editorGroup;
            IsSelected = isSelected;
        }

        public string DisplayName { get; }

        public string EditorGroup { get; }

        public bool IsEnabled { get; }

        public bool IsSelected { get; }

        private IUndoManagerProvider UndoManagerProvider =>
            this.undoManagerProvider ?? (this.undoManagerProvider = ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>());

        public IUndoManager UndoManager => UndoManagerProvider.UndoManager;

        /// <summary>
        /// Select does not check IsEnabled; the callback runs whenever this is called.
        /// </summary>
        public void Select() => selectedAction();

        public override string ToString() => DisplayName;

        private IUndoManagerProvider undoManagerProvider;
    }
}
