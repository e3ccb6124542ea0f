/*
 * Scene contract that combines scene, player, outline, layout, translation, history and
 * slide-numbering roles, adding a settable scene type and a collapsed flag.
 */
using Enums = Zaldaren.Enums;
using Zaldaren.Design;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia;

public interface ISimulationScene : IScene,
    IPlayerScene,
    IPlayerOutline,
    IPlayerLayoutProvider,
    ITranslationItemsProvider,
    IHistoryData,
    ISlideNumbering
{
    Enums.SceneType SceneType { get; set; }

    bool Collapsed { get; set; }
}
