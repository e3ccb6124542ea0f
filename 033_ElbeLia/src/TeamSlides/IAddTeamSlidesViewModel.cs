/*
 * Disposable view model that offers two modes, creating a new template or replacing an existing
 * one, through radio buttons, a text box and two combo boxes. IsValidChanged signals when IsValid
 * may have changed.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace ElbeLia.TeamSlides;

using System;

internal interface IAddTeamSlidesViewModel : IDisposable
{
    bool IsValid { get; }

    event EventHandler IsValidChanged;

    IRadioButton CreateNewTemplateRadioButton { get; }

    ITextBox NewTemplateNameTextBox { get; }

    IComboBox ExistingTeamSlidesFoldersComboBox { get; }

    IRadioButton ReplaceExistingTemplateRadioButton { get; }

    IComboBox ExistingTeamSlidesTemplatesComboBox { get; }
}
