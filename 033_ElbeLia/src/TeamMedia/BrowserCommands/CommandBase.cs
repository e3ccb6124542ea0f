/*
 * Shared pipeline for the browser's routed commands. CanExecute and ExecuteAsync both resolve
 * targets from the command parameter, or from the keyboard-focused element when the parameter is
 * null, and then drop anything that is not an allowed type. Enabling requires the offline gate to
 * pass and every remaining target to pass the per-target check. Execution logs the targets and
 * hands them to ExecuteAllAsync, which by default awaits the per-target ExecuteAsync one at a
 * time. Subclasses override the type list, the offline flag, the checks, and either execution
 * level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Collections.Generic;
using ElbeLia.Subscription;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal abstract class CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;
        private readonly TeamMediaBrowserViewModel browserViewModel;
        private readonly TeamMediaDiagnosticsHelper diagnostics;

        /// <summary>
        /// Key under which CommandRouter finds this command. The router reads it at construction,
        /// so replacing it afterwards does not change the routing.
        /// </summary>
        internal RoutedCommand RoutedCommand { get; set; } = new RoutedCommand();

        protected virtual IEnumerable<Type> AllowedTargetTypes => new[] { typeof(FolderViewModel), typeof(MediumViewModel) };

        protected virtual bool CanExecuteOffline => false;

        protected CommandBase
        (
            TeamMediaBrowserDialog dialog,
            TeamMediaBrowserViewModel browserViewModel,
            TeamMediaDiagnosticsHelper diagnostics)
        {
            this.dialog = dialog;
            this.browserViewModel = browserViewModel;
            this.diagnostics = diagnostics;
        }

        [SuppressMessage("Declaration", "IDE0002:Name can be simplified", Justification = "Renders as static call.")]
        public bool CanExecute(CanExecuteRoutedEventArgs args)
        {
            // The offline gate runs before any targets are collected. All over an empty target
            // sequence returns true, so a command with no resolvable targets reports itself
            // enabled.
            if (!this.CanExecuteOffline && this.browserViewModel.IsOffline)
                return false;

            var targets =
                this.CollectTargets(args.Parameter)
                    .Where(target => this.AllowedTargetTypes.Any(type => type.IsInstanceOfType(target)));

            var options = new Options<CanExecuteRoutedEventArgs>(args);
            return targets.All(target => this.CanExecute(target, options));
        }

        [SuppressMessage("Declaration", "IDE0002:Name can be simplified", Justification = "Renders as static call.")]
        public Task<bool> ExecuteAsync(ExecutedRoutedEventArgs args)
        {
            // The filtered sequence is deferred. LogCommand and ExecuteAllAsync each enumerate it,
            // so the type filter runs again over whatever CollectTargets returned.
            var allTargets =
                this.CollectTargets(args.Parameter)
                    .Where(target => this.AllowedTargetTypes.Any(type => type.IsInstanceOfType(target)));

            var options = new Options<ExecutedRoutedEventArgs>(args);
            this.diagnostics.LogCommand(args.Command, allTargets, "ExecuteAsync");
            return this.ExecuteAllAsync(allTargets, options);
        }

        [SuppressMessage("Declaration", "IDE0002:Name can be simplified", Justification = "Renders as static call.")]
        protected virtual IEnumerable<object> CollectTargets(object parameter)
        {
            // Case order matters. An array or List of IFolderContentItem also implements IList, so
            // the IList case catches it and filters it to NotifyPropertyChangedSource instead of
            // returning it unchanged. A folder whose Folder is null is not taken by the first
            // case.
            switch (parameter)
            {
                case FolderViewModel folder
                    when folder.Folder != null:
                {
                    return new[] { folder };
                }
                case MediumViewModel medium:
                {
                    return new[] { medium };
                }
                case IList items:
                {
                    return items.OfType<NotifyPropertyChangedSource>();
                }
                case IEnumerable<IFolderContentItem> items:
                {
                    return items;
                }
                case null:
                {
                    // With no parameter, the focused element decides. The ListBoxItem cases must
                    // come before the FrameworkElement ones, because a ListBoxItem is itself a
                    // FrameworkElement. They return the view model's whole current selection,
                    // while a plain element yields only its own data context.
                    switch (Keyboard.FocusedElement)
                    {
                        case ListBox listBox:
                            return listBox.SelectedItems.OfType<NotifyPropertyChangedSource>();
                        case ListBoxItem { DataContext: FolderViewModel folder }
                            when folder.Folder != null:
                            return this.dialog.BrowserViewModel.SelectedSubfolders;
                        case ListBoxItem { DataContext: MediumViewModel }:
                            return this.dialog.BrowserViewModel.SelectedMedia;
                        case FrameworkElement { DataContext: FolderViewModel folder }
                            when folder.Folder != null:
                            return new[] { folder };
                        case FrameworkElement { DataContext: MediumViewModel medium }:
                            return new[] { medium };
                        default:
                            return Array.Empty<object>();
                    }
                }
                default:
                {
                    return Array.Empty<object>();
                }
            }
        }

        /// <summary>
        /// Refuses every target by default, so a subclass must override this before any non-empty
        /// selection can enable it.
        /// </summary>
        protected virtual bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options) => false;

        protected virtual async Task<bool> ExecuteAllAsync(IEnumerable<object> targets, Options<ExecutedRoutedEventArgs> options)
        {
            // Materialized once so the empty check and the loop see the same items. Every target
            // runs even after a failure; for example, results true, false, true give false.
            // ConfigureAwait(true) resumes on the captured context between targets.
            var all = targets.ToArray();
            if (!all.Any())
                return false;

            var result = true;
            foreach (var target in all)
            {
                var succeeded = await this.ExecuteAsync(target, options).ConfigureAwait(true);
                result = succeeded && result;
            }

            return result;

        }

        protected virtual Task<bool> ExecuteAsync(object target, Options<ExecutedRoutedEventArgs> options) => Task.FromResult(false);

        internal sealed record Options<T>(T Args);
    }
}
