/*
 * Pairs the caption that was being edited with the one now being edited when the editing target
 * changes.
 */
using System;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.EventArgs
{
    public class EditingCaptionChangedArgs
    {
        public Caption PreviouslyEditing { get; }
        public Caption CurrentlyEditing { get; }

        public EditingCaptionChangedArgs(Caption previouslyEditing, Caption currentlyEditing)
        {
            PreviouslyEditing = previouslyEditing;
            CurrentlyEditing = currentlyEditing;
        }
    }
}
