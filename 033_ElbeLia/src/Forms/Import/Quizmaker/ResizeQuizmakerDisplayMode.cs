/*
 * Fixes the resize display modes at zero for Quizmaker and one for PowerPoint.
 */
namespace ElbeLia.Forms.Import.Quizmaker;

public enum ResizeQuizmakerDisplayMode
{
    ImportQuizmaker = 0,

    ImportPowerpoint = 1
}
