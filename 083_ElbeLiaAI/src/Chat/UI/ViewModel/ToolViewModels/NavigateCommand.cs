/*
 * Command that takes a link parameter, strips any leading '?' characters, parses the rest as a
 * GUID and shows the matching slide of the current project. If the text does not parse or no slide
 * has that GUID, nothing happens.
 */
using System;
using System.Windows.Input;
using Zaldaren.Design;
using Zaldaren.Design.UI;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels
{
    internal class NavigateCommand : ICommand
    {
        private readonly IStorylineContext storylineContext;

        public NavigateCommand(IStorylineContext storylineContext)
        {
            this.storylineContext = storylineContext;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // "?3f2504e0-4f89-11d3-9a0c-0305e82c3301" is accepted after trimming, while "?about"
            // is not.
            return parameter != null && Guid.TryParse(parameter.ToString().TrimStart('?'), out _);
        }

        public void Execute(object parameter)
        {
            // Parses again because Execute can be called without CanExecute; text that is not a
            // GUID is ignored.
            if (Guid.TryParse(parameter.ToString().TrimStart('?'), out var guid))
            {
                NavigateSlide(guid);
            }
        }

        public void NavigateSlide(Guid slideGuid)
        {
            var slide = storylineContext.Project.GetSlide(slideGuid);
            // A GUID with no matching slide in the project is skipped without error.
            if (slide != null)
            {
                ProjectNavigator.ShowSlide(slide, true, false);
            }
        }
    }
}
