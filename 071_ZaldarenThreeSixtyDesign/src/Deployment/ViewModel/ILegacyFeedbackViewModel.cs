/*
 * Declares a feedback prompt view model that can be shown as a window or not. It offers radio
 * options, free feedback text and a don't-ask-again flag, along with Cancel, Submit, Skip and
 * OpenSupportCase commands. PromptForFeedback starts a prompt for a given mode, and Completed
 * reports a bool result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment.ViewModel
{
    public interface ILegacyFeedbackViewModel : INotifyPropertyChanged
    {
        event EventHandler<EventArgs<bool>> Completed;
        
        bool IsWindow { get; }
        
        string Title { get; }
        
        bool DontAskAgain { get; set; }
        
        List<ILegacyRadioViewModel> RadioButtonOptions { get; }
        
        ILegacyRadioViewModel SelectedOption { get; set; }

        double BackgroundOpacity { get; }

        string FeedbackText { get; set; }

        Visibility Visibility { get; }

        Visibility FeedbackVisible { get; }

        ICommand Cancel { get; }

        ICommand Submit { get; }

        ICommand Skip { get; }

        ICommand OpenSupportCase { get; }

        bool CanSuppressFuturePrompts { get; }

        bool CanContactAboutDowngrade { get; set; }

        void PromptForFeedback(LegacyFeedbackMode mode, bool isWindow);
    }
}
