using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Zaldaren.DataModel.Design;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// A class for storing information about a recording.
/// </summary>
[ChildElementInfo(typeof(RecordingActionsModel))]
[ChildElementInfo(typeof(ProjectCursorsModel))]
[ChildElementInfo(typeof(RecordingFramesModel))]
[Schema("rec")]
public sealed class RecordingModel : RecordingBaseModel
{
    /// <summary>
    /// Gets or sets the name id.
    /// </summary>
    /// <value>The name identifier.</value>
    [Schema("nameId")]
    public Int32Value NameId { get; set; } = -1;

    /// <summary>
    /// Recording guid.
    /// </summary>
    /// <value>The recording guid.</value>
    [Schema("assetGuid")]
    public GuidValue AssetGuid { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="RecordingActionsModel"/>.
    /// </summary>
    /// <value>The recording actions.</value>
    [NotRequired]
    public RecordingActionsModel Actions
    {
        // Actions and Cursors are marked NotRequired yet read with GetElement, as Frames is.
        get => GetElement<RecordingActionsModel>();
        set => SetElement(value);
    }



    /// <summary>
    /// Gets or sets the Cursors used while making the <see cref="RecordingModel"/>.
    /// </summary>
    /// <value>The cursors.</value>
    [NotRequired]
    public ProjectCursorsModel Cursors
    {
        get => GetElement<ProjectCursorsModel>();
        set => SetElement(value);
    }
    /// <summary>
    /// Gets or sets the frames.
    /// </summary>
    /// <value>The frames.</value>
    public RecordingFramesModel Frames
    {
        get => GetElement<RecordingFramesModel>();
        set => SetElement(value);
    }

    public RecordingModel()
    {
    }

    public RecordingModel(XElement element) : base(element)
    {
    }

    /// <summary>
    /// Loads with a writer context so the base ReadXElement can find the thumbnail media part.
    /// </summary>
    public RecordingModel(XElement element, Zaldaren.Package.IModelWriterContext context)
    {
        Load(element, context);
    }

    /// <summary>
    /// AssetGuid is added alongside base references so the asset's media counts as in use.
    /// </summary>
    internal override void AddMediaReferences(ISet<Guid> mediaReferences)
    {
        base.AddMediaReferences(mediaReferences);
        mediaReferences.Add(AssetGuid);
    }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingModel>(deep);
    }
}
