/*
 * Component that holds grid line display settings: which directions are drawn, color, width and
 * dash style. Each setter stores a new value and raises OnGridSettingsChange only when the value
 * actually differs, so listeners are notified once per real change. The defaults are both
 * directions, light gray, 1 pixel and dotted.
 */
namespace Zaldaren.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;

  [ToolboxItem(false), DesignTimeVisible(false)]
  public sealed class GridLines : Component
  {
    /// <summary>
    /// Raised after any setting changes, with this instance as sender and empty arguments.
    /// </summary>
    public event EventHandler OnGridSettingsChange;

    private bool mHorizontal = true;
    private bool mVertical = true;
    private Color mLineColor = Color.LightGray;
    private int mLineWidth = 1;
    private DashStyle mDashStyle = DashStyle.Dot;

    public GridLines()
    {
    }
    public bool HorizontalLines
    {
      get
      {
        return mHorizontal;
      }
      set
      {
        // Assigning the current value is a no-op and raises no event; every setter below follows
        // the same pattern.
        if (mHorizontal != value)
        {
          mHorizontal = value;
          RaiseEvent();
        }
      }
    }

    public bool VerticalLines
    {
      get
      {
        return mVertical;
      }
      set
      {
        if (mVertical != value)
        {
          mVertical = value;
          RaiseEvent();
        }
      }
    }

    public Color LineColor
    {
      get
      {
        return mLineColor;
      }
      set
      {
        if (mLineColor != value)
        {
          mLineColor = value;
          RaiseEvent();
        }
      }
    }

    /// <summary>
    /// No range check: zero or negative widths are stored and reported like any other change.
    /// </summary>
    public int LineWidth
    {
      get
      {
        return mLineWidth;
      }

      set
      {
        if (mLineWidth != value)
        {
          mLineWidth = value;
          RaiseEvent();
        }
      }
    }

    public DashStyle LineDashStyle
    {
      get
      {
        return mDashStyle;
      }
      set
      {
        if (mDashStyle != value)
        {
          mDashStyle = value;
          RaiseEvent();
        }
      }
    }

    private void RaiseEvent()
    {
      // With no subscribers the change is only stored.
      if (OnGridSettingsChange != null)
      {
        OnGridSettingsChange(this, EventArgs.Empty);
      }
    }
  }
}
