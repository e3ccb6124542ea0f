/*
 * Turns a command parameter into a slide Guid and shows that slide. The parameter's text must
 * parse as a Guid once any leading question marks are removed. The slide is then looked up in the
 * project of the injected storyline context, and ProjectNavigator displays it.
 */
using System;
using System.Windows.Input;
using Zaldaren.Design;
using Zaldaren.Design.UI;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks
{
    internal class NavigateCommand : ICommand
    {
        public event EventHandler? CanExecuteChanged;

        private readonly IStorylineContext storylineContext;

        public bool CanExecute(object? parameter)
        {
            // Leading '?' characters are stripped, so both "?<guid>" and "<guid>" are accepted; a
            // null or unparsable parameter disables the command.
            return parameter != null && Guid.TryParse(parameter.ToString().TrimStart('?'), out _);
        }

        public void Execute(object? parameter)
        {
            if (Guid.TryParse(parameter!.ToString().TrimStart('?'), out var guid))
            {
                NavigateSlide(guid);
            }
        }

        public void NavigateSlide(Guid slideGuid)
        {
            var slideBase = storylineContext.Project.GetSlide(slideGuid);
            // A Guid with no matching slide in the project is ignored silently.
            if (slideBase != null)
            {
                ProjectNavigator.ShowSlide(slideBase, true, false);
            }
        }

        public NavigateCommand(IStorylineContext storylineContext)
        {
            this.storylineContext = storylineContext;
        }
    }
}
