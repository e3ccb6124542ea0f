using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// Base of a package's main part (the project's own document). The parts that the main part relates
/// (theme, slides, view properties, default styles, player data) are made here when a package is read.
/// </summary>
public abstract class MainPart : XPart, IMainPart
{
    public override string RelationshipType => RelationshipTypes.Main;

    protected override IPart CreatePartCore(string relationshipType) => relationshipType switch
    {
        RelationshipTypes.Theme => new ThemePart(),
        RelationshipTypes.Slide => new SlidePart(),
        RelationshipTypes.ViewProperties => new ViewPropertiesPart(),
        RelationshipTypes.DefaultStyles => new DefaultStylesPart(),
        RelationshipTypes.PlayerData => new PlayerDataPart(),
        _ => null
    };
}
