namespace Zaldaren.ContentLibrary.View.Internal
{
  using System;
  using System.Linq;
  using System.Windows.Forms;
  using Zaldaren.ContentLibrary.ViewModel;
  using Zaldaren.Drawing.Imaging;

  /// <summary>
  /// Represents a layer manager that fits table layers.
  /// </summary>
  internal sealed class TableLayers : Layers
  {
    /// <summary>
    /// The _last selected layer.
    /// </summary>
    private Layer lastSingleSelectedLayer;

    /// <summary>
    /// Represents the stage context.
    /// </summary>
    private readonly IImageContext stageContext;

    /// <summary>
    /// Represents a suspendable selection interface.
    /// </summary>
    private readonly ISuspendable suspendableSelection;

    /// <summary>
    /// The table selection strategy.
    /// </summary>
    private readonly ITableSelection tableSelection;

    /// <summary>
    /// The _view options.
    /// </summary>
    private readonly IViewOptions viewOptions;

    /// <summary>
    /// Gets the stage context.
    /// </summary>
    /// <value>
    /// The stage context.
    /// </value>
    public override IImageContext StageContext
    {
      get
      {
        // When the base has no context yet, the one given to the constructor is used.
        return base.StageContext ?? this.stageContext;
      }

      set
      {
        base.StageContext = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether no selection is allowed.
    /// </summary>
    /// <value>
    /// <c value="true"/> if no selections are allowed; otherwise, <c value="false"/>.
    /// </value>
    public override bool AllowNoSelection
    {
      get
      {
        return this.viewOptions.AllowNoSelection;
      }
    }

    /// <summary>
    /// Gets a value indicating whether more then one layer can be selected at once.
    /// </summary>
    /// <value>
    /// <c value="true"/> if multiple layers can be selected; otherwise, <c value="false"/>.
    /// </value>
    public override bool MultiSelect
    {
      get
      {
        return this.viewOptions.MultiSelect;
      }
    }

    /// <summary>
    /// Gets or sets the last single selected layer.
    /// </summary>
    /// <value>
    /// The last single selected layer.
    /// </value>
    private Layer LastSingleSelectedLayer
    {
      get
      {
        // When nothing is cached, the first selected visible layer is taken lazily as the
        // shift-range anchor and then cached.
        return this.lastSingleSelectedLayer ?? (this.lastSingleSelectedLayer = this.SelectedVisibleLayers.Any() ? this.SelectedVisibleLayers.First() : null);
      }

      set
      {
        this.lastSingleSelectedLayer = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TableLayers" /> class.
    /// </summary>
    /// <param name="stageContext">
    /// The stage context.
    /// </param>
    /// <param name="suspendableSelection">
    /// Represents the suspendable selection interface.
    /// </param>
    /// <param name="tableSelection">
    /// Represents the table selections strategy.
    /// </param>
    /// <param name="viewOptions">
    /// Represents the view options.
    /// </param>
    public TableLayers(IImageContext stageContext, ISuspendable suspendableSelection, ITableSelection tableSelection, IViewOptions viewOptions)
      : base(stageContext)
    {
      this.stageContext = stageContext;
      this.suspendableSelection = suspendableSelection;
      this.tableSelection = tableSelection;
      this.viewOptions = viewOptions;
    }

    /// <summary>
    /// Selects the layers matching the specified predicate.
    /// </summary>
    /// <param name="predicate">
    /// The predicate.
    /// </param>
    /// <param name="reason">
    /// The reason.
    /// </param>
    /// <param name="deselectOthers">
    /// if set to <c value="true"/> [deselect others].
    /// </param>
    public override void Select(Predicate<Layer> predicate, ulong reason, bool deselectOthers = true)
    {
      base.Select(predicate, reason, deselectOthers);

      // The anchor is updated only when exactly one layer ends up selected.
      if (SelectedVisibleLayers.Count == 1)
      {
        this.LastSingleSelectedLayer = this.SelectedVisibleLayers.First();
      }
    }

    /// <summary>
    /// Clears the current selection.
    /// </summary>
    /// <param name="reason">
    /// The reason.
    /// </param>
    public override void ClearSelection(ulong reason)
    {
      base.ClearSelection(reason);
      this.LastSingleSelectedLayer = null;
    }

    /// <summary>
    /// Clears the current selection.
    /// </summary>
    /// <param name="excludePredicate">
    /// The predicate.
    /// </param>
    /// <param name="reason">
    /// The <see cref="SelectionReason"/>.
    /// </param>
    public override void ClearSelection(Predicate<Layer> excludePredicate, ulong reason)
    {
      base.ClearSelection(excludePredicate, reason);
      this.LastSingleSelectedLayer = null;
    }

    /// <summary>
    /// Called on a mouse down event. 
    /// </summary>
    /// <param name="e">
    /// The <see cref="MouseEventArgs"/>
    /// </param>
    /// <returns>
    /// The <see cref="Layer" /> hit.
    /// </returns>
    public override Layer OnMouseDown(MouseEventArgs e)
    {
      // Selection notifications are held back during the whole mouse-down, and Resume in the
      // finally block always releases them, so a range select is reported once.
      this.suspendableSelection.Suspend();

      try
      {
        // When shift is held, the hit layer is only looked up, so the base handling does not
        // change the selection before the range is applied.
        var layer = Layers.IsShiftPressed ? this.FindLayer(LayerMouseEvent.MouseDown, e) : base.OnMouseDown(e);

        if (!this.MultiSelect || !Layers.IsShiftPressed || this.LastSingleSelectedLayer == null || layer == null)
        {
          // Without a multi-select range, the hit layer becomes the new anchor; a miss clears it
          // to null.
          return this.LastSingleSelectedLayer = layer;
        }

        var tableFromLayer = (ITableLayer)layer;
        // The raw field is read on purpose, because the property was already resolved in the check
        // above; both casts throw if a layer is not an ITableLayer.
        var tableFromLastSelected = (ITableLayer)this.lastSingleSelectedLayer;

        // The range selection is run inside a selection batch that is always ended, even if
        // MultiSelect throws.
        this.BeginSelection(SelectionReason.MultiSelect | SelectionReason.MouseDown | SelectionReason.SelectAll);

        try
        {
          this.tableSelection.MultiSelect(tableFromLayer, tableFromLastSelected);
        }
        finally
        {
          this.EndSelection();
        }

        // The anchor is kept after a range select, unless the range ends up as a single item.
        if (this.SelectedVisibleLayers.Count == 1)
        {
          this.lastSingleSelectedLayer = this.SelectedVisibleLayers.First();
        }

        return layer;
      }
      finally
      {
        this.suspendableSelection.Resume();
      }
    }

    /// <summary>
    /// Called when a <see cref="Layer" /> is removed from the layers collection..
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    protected override void OnRemoveComplete(Layer value)
    {
      base.OnRemoveComplete(value);
      // The listener reference is cleared when its layer is removed, so events are never sent to a
      // removed layer.
      if (this.FocusedLayer == value)
      {
        this.FocusedLayer = null;
      }
    }
  }
}
