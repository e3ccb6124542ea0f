/*
 * Lists the dialog's initial states: the last state used, or a direct PowerPoint import.
 */
namespace ElbeLia.Forms.InsertSlide;

public enum InsertSlidesDialogInitialState
{
    LastState,

    ImportPowerPointDirect
}
