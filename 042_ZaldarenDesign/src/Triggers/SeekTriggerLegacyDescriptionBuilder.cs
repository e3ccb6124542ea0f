/*
 * Builds the display sentence for a seek trigger from its SeekTimelineData, picking one resource
 * format through a fixed order of checks. The checks are: relative time, end or start of slide,
 * unassigned cue point, a marker found on the target, a number variable, unassigned time, and
 * finally a plain time in seconds. Every sentence names the target, shown as this slide or this
 * layer when it is the trigger's own slide.
 */
using System;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.Triggers;

internal static class SeekTriggerLegacyDescriptionBuilder
{
	public static string Get( ITriggerBase trigger )
	{
		var triggerData   = trigger.Data;
		var targetSlide   = trigger.GetSlideBase( triggerData.SeekTimelineData.Target );
		var targetName    = Properties.Resources.CapsUnassigned;
		// The target counts as valid only if it resolves to a slide and is not the
		// UnassignedTarget Guid; otherwise the name stays unassigned.
		var isTargetValid = targetSlide != null && !triggerData.SeekTimelineData.Target.Equals( TargetTimeData.UnassignedTarget );
		if ( isTargetValid )
		{
			if ( targetSlide == trigger.Shapes.Slide )
			{
				targetName = targetSlide is ISubSlideModel
					? Properties.Resources.ThisLayerSimple
					: Properties.Resources.this_slide;
			}
			else
			{
				targetName = trigger.SlideBaseName( triggerData.SeekTimelineData.Target );
			}
		}

		string getVariableNameOrUnassigned()
		{
			// Only a Number variable whose Guid matches the trigger's VariableGuid is accepted.
			return trigger.Variables.FirstOrDefault( variable => variable.VariableDataType == VariableDataType.Number && Equals( variable.Guid, triggerData.VariableGuid ) )?.Name ?? Properties.Resources.CapsUnassigned;
		}

		string getSeekTimeString( bool showSign = false )
		{
			// Shows the magnitude unless showSign is set, with at most two decimals: -1.5 gives
			// "1.5" and 3 gives "3".
			double seconds = showSign ? triggerData.SeekTimelineData.RelativeTime : Math.Abs( triggerData.SeekTimelineData.RelativeTime );
			return $"{seconds:0.##}";
		}

		if ( triggerData.SeekTimelineData.UseRelativeTime )
		{
			// The sign picks the direction, and 0 counts as forward.
			return triggerData.SeekTimelineData.RelativeTime >= 0 ? 
				string.Format( Properties.Resources.SeekTriggerRelativeTimeForwardFormat, getSeekTimeString(), targetName ) : 
				string.Format( Properties.Resources.SeekTriggerRelativeTimeBackwardFormat, getSeekTimeString(), targetName );
		}

		if ( double.IsPositiveInfinity( triggerData.SeekTimelineData.RelativeTime ) )
		{
			return string.Format( Properties.Resources.SeekTriggerEndOfSlideFormat, targetName );
		}

		if ( double.IsNegativeInfinity( triggerData.SeekTimelineData.RelativeTime ) )
		{
			return string.Format( Properties.Resources.SeekTriggerStartOfSlideFormat, targetName );
		}
        
		// This fixed pair of CuePoint and TimeSeconds values is reported as an unassigned cue
		// point before any marker lookup.
		if ( triggerData.SeekTimelineData.CuePoint == -2147483647 && triggerData.SeekTimelineData.TimeSeconds == -2147483646d )
		{
			return string.Format( Properties.Resources.SeekTriggerCuepointFormat, Properties.Resources.CapsUnassigned, targetName );
		}

		// A marker found on the target wins over a variable reference; a null target slide skips
		// the lookup.
		var cuePointWithId = targetSlide?.GetMarker( triggerData.SeekTimelineData.CuePoint );
        
		if ( cuePointWithId != null )
		{
			return string.Format( Properties.Resources.SeekTriggerCuepointFormat, cuePointWithId, targetName );
		}

		if ( triggerData.SeekTimelineData.UseVariableReference )
		{
			return string.Format( Properties.Resources.SeekTriggerTimeVariableFormat, getVariableNameOrUnassigned(), targetName );
		}
		
		if ( !isTargetValid || triggerData.SeekTimelineData.TimeSeconds == -2147483646d )
		{
			return string.Format( Properties.Resources.SeekTriggerUnassignedTimeFormat, targetName );
		}
        
		return string.Format( Properties.Resources.SeekTriggerTimeFormat, triggerData.SeekTimelineData.TimeSeconds, targetName );
	}
}
