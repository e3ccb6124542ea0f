/*
 * Holds where a seek-style trigger jumps to on a target slide: a target Guid, an absolute time, a
 * cue point, a relative time, a variable-reference flag and an optional playback state change. The
 * same eight values travel through paths that must stay in step: the copy constructor, XML write
 * and read, ISerializable write and read, and history snapshots that reuse the ISerializable
 * reader. TimeSeconds is clamped on read to the target slide's duration through the attached
 * TriggerData, so every path that reads it stores or compares the clamped value. TriggerData
 * itself is never copied, serialized or compared.
 */
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Triggers;

using Enums;

using System.Runtime.Serialization;
using System.Xml.Linq;

[Serializable]
internal sealed class TargetTimeData : ITargetTimeData, IEquatable<ITargetTimeData>, IHistoryData
{
	#region Constants

	/// <summary>
	/// These names key both the XML attributes and the SerializationInfo entries, so renaming one
	/// stops existing saved data from being read back.
	/// </summary>
	private static class SerializationConstants
	{
		public static readonly string Target            = "target";
		public static readonly string TimeSeconds       = "timeSeconds";
		public static readonly string CuePoint          = "cuePoint";
		public static readonly string VariableReference = "variableReference";
		public static readonly string RelativeTime      = "relativeTime";
		public static readonly string ModifyPlaybackState = "modifyPlaybackState";
		public static readonly string PlaybackState     = "playbackState";
		public static readonly string UseRelativeTime   = "useRelativeTime";
	}

	/// <summary>
	/// Guid.Empty marks a seek with no target slide; SeekTriggerLegacyDescriptionBuilder compares
	/// against it.
	/// </summary>
	public static readonly Guid UnassignedTarget = Guid.Empty;

	/// <summary>
	/// These serve both as the properties' initial values and as fallbacks when a stored element or
	/// entry lacks a value.
	/// </summary>
	public static class Defaults
	{
		public static readonly Guid   Target            = UnassignedTarget;
		public static readonly double TimeSeconds       = 0;
		public static readonly int    CuePoint          = -1;
		public static readonly bool   VariableReference = false;
		/// <summary>
		/// NaN is never equal to itself under ==, so Equals compares RelativeTime with
		/// double.Equals, which treats two NaN values as equal.
		/// </summary>
		public static readonly double RelativeTime      = double.NaN;
		public static readonly bool   ModifyPlaybackState = false;
		public static readonly SeekPlaybackState PlaybackState = SeekPlaybackState.Play;
		public static readonly bool   UseRelativeTime   = false;
	}

	#endregion

	#region Properties

	public Guid Target { get; set; } = Defaults.Target;

	/// <summary>
	/// Keeps the value as set, unclamped; only the getter applies the duration limit.
	/// </summary>
	double timeSeconds = Defaults.TimeSeconds;

	public double TimeSeconds
	{
		get
		{
			// Duration is treated as milliseconds: a 5000 duration gives a 5 s cap, so a stored 8
			// reads as 5 and a stored 3 reads as 3. With no trigger data, trigger or slide, the
			// cap becomes TimeSpan.MaxValue in milliseconds divided by 1000, far above any
			// realistic time.
			var duration = TriggerData?.Trigger?.GetSlideBase( Target )?.Duration;

			double total = duration ?? TimeSpan.MaxValue.TotalMilliseconds;

			double seconds = total / 1000;

			seconds = Math.Min( seconds, timeSeconds );

			return seconds;
		}
		set => timeSeconds = value;
	}

	public int CuePoint { get; set; } = Defaults.CuePoint;

	public bool UseVariableReference { get; set; } = Defaults.VariableReference;

	public bool UseRelativeTime { get; set; } = Defaults.UseRelativeTime;
	
	public double RelativeTime { get; set; } = Defaults.RelativeTime;

	/// <summary>
	/// Used only to find the target slide for clamping TimeSeconds; set it before reading
	/// TimeSeconds if the cap should apply.
	/// </summary>
	public ITriggerData TriggerData { get; set; }

	public SeekPlaybackState PlaybackState { get; set; } = Defaults.PlaybackState;

	public bool ModifyPlaybackState { get; set; } = Defaults.ModifyPlaybackState;

	#endregion

	#region Constructors

	public TargetTimeData()
	{
	}

	/// <summary>
	/// Copies the eight persisted values but not TriggerData. TimeSeconds is read through other's
	/// getter, so the copy receives the already clamped time.
	/// </summary>
	public TargetTimeData( TargetTimeData other, CopyOptions copyOptions )
	{
		Target          = other.Target;
		TimeSeconds     = other.TimeSeconds;
		CuePoint        = other.CuePoint;
		UseVariableReference = other.UseVariableReference;
		UseRelativeTime = other.UseRelativeTime;
		RelativeTime    = other.RelativeTime;
		ModifyPlaybackState = other.ModifyPlaybackState;
		PlaybackState   = other.PlaybackState;
	}

	/// <summary>
	/// This is the deserialization constructor the runtime serializer calls for ISerializable
	/// types; it shares SetObjectData with history Restore.
	/// </summary>
	private TargetTimeData( SerializationInfo info, StreamingContext context )
	{
		SetObjectData( info );
	}

	public TargetTimeData( XElement element, IXContext context )
	{
		ReadXElement( element, context );
	}

	/// <summary>
	/// Writes all eight values as attributes named by SerializationConstants; ReadXElement reads
	/// the same names back.
	/// </summary>
	public XElement CreateXElement( IXWriter writer, XName name )
	{
		return new XElement( name,
		                     new XAttribute( SerializationConstants.Target,          Target ),
		                     new XAttribute( SerializationConstants.TimeSeconds,     TimeSeconds ),
		                     new XAttribute( SerializationConstants.CuePoint,        CuePoint ),
		                     new XAttribute( SerializationConstants.VariableReference, UseVariableReference ),
		                     new XAttribute( SerializationConstants.UseRelativeTime, UseRelativeTime ),
		                     new XAttribute( SerializationConstants.RelativeTime,    RelativeTime ),
		                     new XAttribute( SerializationConstants.ModifyPlaybackState, ModifyPlaybackState ),
		                     new XAttribute( SerializationConstants.PlaybackState, PlaybackState ) );
	}

	public void ReadXElement( XElement element, IXContext context )
	{
		// Target, TimeSeconds and CuePoint are required, because the explicit XAttribute
		// conversions to non-nullable types throw when the attribute is missing. The remaining
		// values fall back to Defaults, so elements lacking them still load.
		Target          = (Guid) element.Attribute( SerializationConstants.Target );
		TimeSeconds     = (double) element.Attribute( SerializationConstants.TimeSeconds );
		CuePoint        = (int) element.Attribute( SerializationConstants.CuePoint );
		UseVariableReference = element.HasAttribute( SerializationConstants.VariableReference ) ? (bool) element.Attribute( SerializationConstants.VariableReference ) : Defaults.VariableReference;
		UseRelativeTime = element.HasAttribute( SerializationConstants.UseRelativeTime ) ? (bool) element.Attribute( SerializationConstants.UseRelativeTime ) : Defaults.UseRelativeTime;
		RelativeTime    = element.HasAttribute( SerializationConstants.RelativeTime ) ? (double) element.Attribute( SerializationConstants.RelativeTime ) : Defaults.RelativeTime;
		ModifyPlaybackState = element.HasAttribute( SerializationConstants.ModifyPlaybackState ) ? (bool) element.Attribute( SerializationConstants.ModifyPlaybackState ) : Defaults.ModifyPlaybackState;
		PlaybackState = element.HasAttribute( SerializationConstants.PlaybackState ) ? element.Attribute<SeekPlaybackState>( SerializationConstants.PlaybackState ) : Defaults.PlaybackState;
	}

	public void GetObjectData( SerializationInfo info, StreamingContext context )
	{
		info.AddValue( SerializationConstants.Target,          Target );
		// Stores the clamped TimeSeconds from the getter, not the raw field.
		info.AddValue( SerializationConstants.TimeSeconds,     TimeSeconds );
		info.AddValue( SerializationConstants.CuePoint,        CuePoint );
		info.AddValue( SerializationConstants.VariableReference, UseVariableReference );
		info.AddValue( SerializationConstants.UseRelativeTime, UseRelativeTime );
		info.AddValue( SerializationConstants.RelativeTime,    RelativeTime );
		info.AddValue( SerializationConstants.ModifyPlaybackState, ModifyPlaybackState );
		info.AddValue( SerializationConstants.PlaybackState, PlaybackState );
	}

	/// <summary>
	/// Each read supplies the matching Defaults value as its fallback. Both the deserialization
	/// constructor and IHistoryData.Restore go through here.
	/// </summary>
	void SetObjectData( SerializationInfo serializationInfo )
	{
		Target          = serializationInfo.GetGuid( SerializationConstants.Target,          Defaults.Target );
		TimeSeconds     = serializationInfo.GetDouble( SerializationConstants.TimeSeconds,     Defaults.TimeSeconds );
		CuePoint        = serializationInfo.GetInt32( SerializationConstants.CuePoint,        Defaults.CuePoint );
		UseVariableReference = serializationInfo.GetBoolean( SerializationConstants.VariableReference, Defaults.VariableReference );
		UseRelativeTime = serializationInfo.GetBoolean( SerializationConstants.UseRelativeTime, Defaults.UseRelativeTime );
		RelativeTime    = serializationInfo.TryGetDouble( SerializationConstants.RelativeTime,    Defaults.RelativeTime );
		ModifyPlaybackState = serializationInfo.TryGetBoolean( SerializationConstants.ModifyPlaybackState,    Defaults.ModifyPlaybackState );
		PlaybackState = serializationInfo.TryGetValue( SerializationConstants.PlaybackState,    Defaults.PlaybackState );
	}

	#endregion

	#region IEquatable

	public bool Equals( ITargetTimeData other )
	{
		// Compares the eight persisted values, with TimeSeconds taken after clamping. Two
		// instances with equal stored times can therefore differ when attached to slides of
		// different duration.
		return Target.Equals( other.Target ) &&
		       TimeSeconds.Equals( other.TimeSeconds ) &&
		       CuePoint == other.CuePoint &&
		       UseVariableReference == other.UseVariableReference &&
		       UseRelativeTime == other.UseRelativeTime &&
		       RelativeTime.Equals( other.RelativeTime ) &&
		       ModifyPlaybackState == other.ModifyPlaybackState &&
		       PlaybackState == other.PlaybackState;
	}
	
	public override bool Equals( object obj )
	{
		return ReferenceEquals( this, obj ) || ( obj is ITargetTimeData data && Equals( data ) );
	}

	public override int GetHashCode()
	{
		unchecked
		{
			// Combines the same eight values that Equals uses, multiplying by 397 and XORing at
			// each step; unchecked lets the multiplication wrap instead of throwing on overflow.
			var hashCode = Target.GetHashCode();
			hashCode = ( hashCode * 397 ) ^ TimeSeconds.GetHashCode();
			hashCode = ( hashCode * 397 ) ^ CuePoint;
			hashCode = ( hashCode * 397 ) ^ UseVariableReference.GetHashCode();
			hashCode = ( hashCode * 397 ) ^ UseRelativeTime.GetHashCode();
			hashCode = ( hashCode * 397 ) ^ RelativeTime.GetHashCode();
			hashCode = ( hashCode * 397 ) ^ ModifyPlaybackState.GetHashCode();
			hashCode = ( hashCode * 397 ) ^ PlaybackState.GetHashCode();			
			return hashCode;
		}
	}
	

	#region Implementation of IHistoryData

	IHistoryState IHistoryData.Save()
	{
		return HistoryState.FromISerializable( this );
	}

	void IHistoryData.Restore( IHistoryState state )
	{
		// Reads the snapshot's SerializationInfo through the same reader the deserialization
		// constructor uses; TriggerData is not part of the restored state.
		SetObjectData( state.Info );
	}

	#endregion

	#endregion
}
