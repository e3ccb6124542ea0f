namespace ElbeLia.DataModel.Slides
{
  using Zaldaren.Collections;
  using Zaldaren.DataModel.SimpleTypes;
  using Zaldaren.DataModel.Storyline.Slides;
  using Zaldaren.Design;
  using Zaldaren.Design.DataModel.Slides;
  using Zaldaren.Runtime.Serialization;
  using ElbeLia.Properties;
  using ElbeLia.Shapes.Interactions;
  using System;
  using System.Linq;
  using System.Runtime.Serialization;

  /// <summary>
  /// Serializable: the private constructor taking SerializationInfo is the deserialization path,
  /// and older data is read through LegacySetObjectData.
  /// </summary>
  [Serializable]
  public sealed class TabSubSlide : SubSlide<TabSlideLayerModel>
  {
    public TabSubSlide(ISubSlides slides, TabSlideLayerModel model) : base(slides, model)
    {
      
    }

    private TabSubSlide(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// Gets whether this subslide can be edited. By default, this some sublayers that
    /// can't be edited because they are essential for the player to function.
    /// </summary>
    public override bool CanEditProperties
    {
      // Tab layers never allow property editing, whatever the base class allows.
      get { return false; }
    }

    /// <summary>
    /// Gets and sets whether this subslide should be modal.
    /// </summary>
    public override bool Modal
    {
      // Always false; the setter discards any value, so a tab layer can never be modal.
      get { return false; }
      set { }
    }

    /// <summary>
    /// Gets and sets whether this subslide should hide at its end.
    /// </summary>
    public override bool HideAtTimeEnd
    {
      // Always false; the setter discards any value, so a tab layer never hides when its time
      // ends.
      get { return false; }
      set { }
    }

    /// <summary>
    /// The default name of this subslide.
    /// </summary>
    protected override string DefaultName
    {
      get
      {
        // create our new default name
        return String.Format(CaptureResources.Resources.TabX, this.Index + 1);
      }
    }

    /// <summary>
    /// LegacySetObjectData
    /// </summary>
    protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.LegacySetObjectData(info, context);

      Serialization.GetSimpleValue(info, "tabguid", this.Model.TabGuid);
    }

    public Guid TabGuid
    {
      get
      {
        return this.Model.TabGuid;
      }
      set
      {
        this.Model.TabGuid = value;
      }
    }

    private TabShape TabShape
    {
      get
      {
        // An empty TabGuid means no tab is bound, so no shape search is done.
        if (this.Model.TabGuid == Guid.Empty)
          return null;

        var slide = (this.Owner as ISubSlides)?.Slide;

        if (slide == null)
          return null;

        // Returns the first shape whose Guid equals TabGuid, or null when no shape matches.
        return slide.Shapes.Where(shape => shape.Guid == this.Model.TabGuid)
                           .Cast<TabShape>()
                           .FirstOrDefault();
      }
    }

    private string SlideUniqueId
    {
      get
      {
        var slide = (this.Owner as ISubSlides).Slide;

        // "-1" is returned in place of a key when the owner has no slide.
        if (slide == null)
          return "-1";

        return slide.UniqueKey;
      }
    }

    /// <summary>
    /// Determines whether or not this TabSubSlide is associated with the shape specified.
    /// </summary>
    /// <param name="shape">The shape being checked for an association with this TabSubSlide.</param>
    private bool IsAssociatedWithShape(IShape shape)
    {
      return shape.Guid == this.Model.TabGuid;
    }

  }
}
