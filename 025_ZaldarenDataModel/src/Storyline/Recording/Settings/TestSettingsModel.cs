namespace Zaldaren.DataModel.Storyline.Recording.Settings;

/// <summary>
/// Training Test settings layouts model.
/// </summary>
[Schema("test")]
public sealed class TestSettingsModel : TrainingSettingsModel
{
    /// <summary>
    /// Overridden so a clone keeps the test schema name rather than the training base.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<TestSettingsModel>(deep);
    }
}
