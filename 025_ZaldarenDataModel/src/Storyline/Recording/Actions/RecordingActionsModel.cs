namespace Zaldaren.DataModel.Storyline.Recording.Actions
{
    /// <summary>
    /// The recorded screen actions of a recording, in recording order, written as "actions". No
    /// concrete action type is registered here, so each action keeps its markup as it was read.
    /// </summary>
    [Schema("actions")]
    public sealed class RecordingActionsModel : ModelListElement
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<RecordingActionsModel>(deep);
    }
}
