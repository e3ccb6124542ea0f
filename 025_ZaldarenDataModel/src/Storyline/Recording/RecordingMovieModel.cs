using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Recording movie model class.
/// </summary>
[Schema("movie")]
public sealed class RecordingMovieModel : ModelLeafElement
{
    /// <summary>
    /// Gets or sets the width.
    /// </summary>
    /// <value>The width.</value>
    [Schema("w")]
    public Int32Value Width { get; set; }

    /// <summary>
    /// Gets or sets the height.
    /// </summary>
    /// <value>The height.</value>
    [Schema("h")]
    public Int32Value Height { get; set; }

    /// <summary>
    /// Gets or sets the frames.
    /// </summary>
    /// <value>The frames.</value>
    [Schema("frames")]
    public Int32Value Frames { get; set; }

    /// <summary>
    /// Gets or sets the Frames per second.
    /// </summary>
    /// <value>The Frames per second.</value>
    [Schema("fps")]
    public Int32Value FramesPerSecond { get; set; }

    /// <summary>
    /// Leaf element with the movie dimensions, frame count and frame rate.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingMovieModel>(deep);
    }
}
