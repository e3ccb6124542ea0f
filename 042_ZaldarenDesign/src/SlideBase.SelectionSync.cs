using Zaldaren.Drawing.Imaging;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View.Layers;

namespace Zaldaren.Design;

/// <summary>
/// While the slide has focus, the selection of its shapes on the stage and of their rows on the
/// timeline mirror each other. The reason of a change tells which side made it, so a change coming
/// from one side is not sent back from the other.
/// </summary>
public abstract partial class SlideBase
{
  private void AttachShapesEvents()
  {
    var shapeCollection = Shapes;
    if (shapeCollection != null)
    {
      shapeCollection.Layers.SelectionChanged += Layers_SelectionChanged;
      shapeCollection.TimeLayers.SelectionChanged += TimeLayers_SelectionChanged;
    }
  }

  private void DetachShapesEvents()
  {
    var shapeCollection = Shapes;
    if (shapeCollection != null)
    {
      shapeCollection.Layers.SelectionChanged -= Layers_SelectionChanged;
      shapeCollection.TimeLayers.SelectionChanged -= TimeLayers_SelectionChanged;
    }
  }

  private void Layers_SelectionChanged(object sender, LayerSelectionEventArgs e) => OnLayersSelectionChanged(e);

  private void TimeLayers_SelectionChanged(object sender, LayerSelectionEventArgs e)
  {
    OnTimeLayersSelectionChanged(e);
    ProjectFile.Current?.NotifyTimeLayerContextSelectionChanged();
  }

  /// <summary>
  /// A stage selection selects the timeline rows of the selected shapes (and of shapes with
  /// selected children) and deselects the others.
  /// </summary>
  protected virtual void OnLayersSelectionChanged(LayerSelectionEventArgs e)
  {
    if (TimeSelectionReason.Contains(e.Reason))
    {
      return;
    }
    var timeLayers = Shapes.TimeLayers;
    timeLayers.BeginSelection(e.Reason);
    try
    {
      foreach (var layer in timeLayers.ToArray())
      {
        var time = (layer as TimeLayer)?.Time;
        SetSelected(layer, time != null && (time.Selected || time.HasSelectedChildren), e.Reason);
      }
    }
    finally
    {
      timeLayers.EndSelection();
    }
  }

  /// <summary>
  /// A timeline selection selects on the stage the layers of the shapes whose rows are selected
  /// (children come with their selected parent) and deselects the others; a timeline-only change
  /// stays on the timeline.
  /// </summary>
  protected virtual void OnTimeLayersSelectionChanged(LayerSelectionEventArgs e)
  {
    if (!TimeSelectionReason.Contains(e.Reason) || TimeSelectionReason.HasReason(e.Reason, TimeSelectionReason.TimelineOnly))
    {
      return;
    }
    var layersToSelect = new System.Collections.Generic.HashSet<Layer>();
    foreach (var layer in Shapes.TimeLayers.SelectedLayers)
    {
      if ((layer as TimeLayer)?.Time is IShape shape && shape.HasLayer)
      {
        layersToSelect.Add(shape.Layer);
      }
    }
    var layers = Shapes.Layers;
    layers.BeginSelection(e.Reason);
    try
    {
      foreach (var layer in layers.ToArray())
      {
        SetSelected(layer, layersToSelect.Contains(layer), e.Reason);
      }
    }
    finally
    {
      layers.EndSelection();
    }
  }

  private static void SetSelected(Layer layer, bool selected, ulong reason)
  {
    if (selected && !layer.Selected)
    {
      layer.Select(reason);
    }
    else if (!selected && layer.Selected)
    {
      layer.Deselect(reason);
    }
  }
}
