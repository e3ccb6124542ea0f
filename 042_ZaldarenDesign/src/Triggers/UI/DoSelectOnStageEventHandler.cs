/*
 * Handler signature taking only DoSelectOnStageArgs, with no sender parameter.
 */
namespace Zaldaren.Design.Triggers.UI;

public delegate void DoSelectOnStageEventHandler(DoSelectOnStageArgs args);
