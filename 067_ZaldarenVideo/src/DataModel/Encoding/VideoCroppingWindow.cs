/*
 * Stores a crop rectangle as two corner points inside a CroppingWindowModel, so the model keeps
 * the values. It compares windows by value and reads both corners back from legacy serialized data
 * under fixed keys.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Media.EncodingPackage;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Video.Encoding;
using Serialization = Zaldaren.Runtime.Serialization.Serialization;

namespace Zaldaren.Video.DataModel.Encoding
  {
  [Serializable]
  public sealed class VideoCroppingWindow : ModelItem<CroppingWindowModel>, IVideoCroppingWindow
    {
    private static class SerializationConstants
      {
      // These constants will be burned into the serialization format; don't change.
      public const string UpperLeft = @"UpperLeft"; 
      public const string LowerRight = @"LowerRight"; 
      }

    public VideoCroppingWindow()
      : base(new CroppingWindowModel())
      {
      }
    public VideoCroppingWindow(Point upperLeft, Point lowerRight)
      {
      Model.UpperLeft.Value = upperLeft;
      Model.LowerRight.Value = lowerRight;
      }

    public VideoCroppingWindow(CroppingWindowModel model)
      : base(model)
      {
      }

    private VideoCroppingWindow(SerializationInfo info, StreamingContext context)
      : base(info, context)
      {
      }

    /// <summary>
    /// The getter returns the model's corner directly, while the setter writes through its Value.
    /// </summary>
    public Point UpperLeft
      {
      get => Model.UpperLeft;
      set => Model.UpperLeft.Value = value;
      }
    public Point LowerRight
      {
      get => Model.LowerRight;
      set => Model.LowerRight.Value = value;
      }

    public override string ToString()
      {
      return $"upper left=({UpperLeft.X},{UpperLeft.Y}), lower right=({LowerRight.X},{LowerRight.Y})";
      }

    /// <summary>
    /// Another window matches only if it is exactly the same type and both corners have equal X and
    /// Y, e.g. (0,0)-(320,240) against (0,0)-(320,241) gives false.
    /// </summary>
    public bool ContentEquals(object obj)
      {
      if (obj == null)
        return false;

      if (GetType() != obj.GetType())
        return false;

      IVideoCroppingWindow encoderCroppingWindow = (IVideoCroppingWindow)obj;

      if (!LowerRight.Equals(encoderCroppingWindow.LowerRight))
        return false;

      if (!UpperLeft.Equals(encoderCroppingWindow.UpperLeft))
        return false;

      return true;
      }

    /// <summary>
    /// The base data is restored first; a corner missing from legacy data falls back to
    /// Point.Empty, i.e. (0,0).
    /// </summary>
    protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
      {
      base.LegacySetObjectData(info, context);
      Model.UpperLeft.Value = info.GetPoint(SerializationConstants.UpperLeft, Point.Empty);
      Model.LowerRight.Value = info.GetPoint(SerializationConstants.LowerRight, Point.Empty);
      }
    }
  }
