/*
 * Stores a trim range as start and end times in milliseconds inside a TrimTimeSliceModel. It
 * compares slices by value and reads both values back from legacy serialized data.
 */
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Media.EncodingPackage;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Video.Encoding;

namespace Zaldaren.Video.DataModel.Encoding
  {
  [System.Serializable]
  public sealed class VideoTimeSlice : ModelItem<TrimTimeSliceModel>, IVideoTimeSlice

    {
    private static class SerializationConstants
      {
      // These constants will be burned into the serialization format; don't change.
  public const string Start = @"Start"; 
      public const string End = @"End"; 
      }
    /// <summary>
    /// These values are passed straight to the model; nothing here checks that Start is at most
    /// End.
    /// </summary>
    public int /*milliseconds*/ Start { get { return Model.Start; } set { Model.Start = value; } }
    public int /*milliseconds*/ End { get { return Model.End; } set { Model.End = value; } }

    public VideoTimeSlice()
      : base(new TrimTimeSliceModel())
      {

      }

    public VideoTimeSlice(TrimTimeSliceModel model)
      : base(model)
      {
      }

    public VideoTimeSlice(int start, int end)
      {
      Model.Start = start;
      Model.End = end;
      }

    public VideoTimeSlice(SerializationInfo info, StreamingContext context)
      : base(info, context)
      {
      }
    /// <summary>
    /// Each legacy value falls back to the model's current value, so a missing key leaves the
    /// constructed default in place.
    /// </summary>
    protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
      {
      base.LegacySetObjectData(info, context);
      Model.Start = Serialization.GetInt32(info, SerializationConstants.Start, Model.Start);
      Model.End = Serialization.GetInt32(info, SerializationConstants.End, Model.End);
      }

    public override string ToString()
      {
      return $"start={Start}, end={End}";
      }

    /// <summary>
    /// Matches only an object of exactly the same type whose End and Start are both equal, e.g.
    /// 0-5000 against 0-6000 gives false.
    /// </summary>
    public bool ContentEquals(object obj)
      {
      if (obj == null)
        return false;

      if (GetType() != obj.GetType())
        return false;

      IVideoTimeSlice encoderTimeSlice = (IVideoTimeSlice)obj;

      if (!End.Equals(encoderTimeSlice.End))
        return false;
      if (!Start.Equals(encoderTimeSlice.Start))
        return false;
      return true;
      }
    }
  }
