/*
 * Copies the text of the selected items to the clipboard. It accepts targets of any type, stays
 * available offline and approves every target. It then joins each target's ToString with CRLF line
 * breaks and always reports success. When no parameter is given and a list item has focus, the
 * targets come from the selection of the enclosing ListBox, or are empty when no ListBox parent is
 * found, instead of from the base lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf.View;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class CopyCommand : CommandBase
    {
        protected override IEnumerable<Type> AllowedTargetTypes => new[] { typeof(object) };

        protected override bool CanExecuteOffline => true;

        public CopyCommand(
            TeamMediaBrowserDialog dialog,
            TeamMediaBrowserViewModel browserViewModel,
            TeamMediaDiagnosticsHelper diagnostics) :
            base(
                dialog,
                browserViewModel,
                diagnostics)
        {
        }

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options) =>
            true;

        protected override Task<bool> ExecuteAllAsync(IEnumerable<object> targets, Options<ExecutedRoutedEventArgs> options)
        {
            ClipboardEx.SetText(string.Join("\r\n", targets));
            return Task.FromResult(true);
        }

        protected override IEnumerable<object> CollectTargets(object parameter) =>
            parameter is null && Keyboard.FocusedElement is ListBoxItem item
                ? item.FindParent<ListBox>()?.SelectedItems.OfType<object>() ?? Array.Empty<object>()
                : base.CollectTargets(parameter);
    }
}
