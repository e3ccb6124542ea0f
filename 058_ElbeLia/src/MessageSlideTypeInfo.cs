using System;
using Zaldaren.Enums;

namespace ElbeLia
{
	
	/// <summary>
	/// Default texts for each message slide type; an empty string means the slide leaves out that
	/// part.
	/// </summary>
	public static class MessageSlideTypeInfo
	{
		public static string GetName( this MessageSlideType messageSlideType )
		{
		    switch ( messageSlideType )
		    {
		        case MessageSlideType.None:
		            return String.Empty;

		        case MessageSlideType.Correct:
		            return Properties.CaptureResources.Resources.MessageSlideCorrectName;

		        case MessageSlideType.InCorrect:
		            return Properties.CaptureResources.Resources.MessageSlideIncorrectName;

		        case MessageSlideType.MaxAttempts:
		            return Properties.CaptureResources.Resources.MessageSlideMaxAttempts;

		        case MessageSlideType.Invalid:
		            return Properties.CaptureResources.Resources.MessageSlideInvalidAnswer;

		        case MessageSlideType.Results:
		            return Properties.CaptureResources.Resources.MessageSlideResultsName;

                default:
		            // Unknown enum values throw, so CreateShapes fails for any type not listed
		            // here.
		            throw new ArgumentOutOfRangeException(nameof(messageSlideType));
		    }
		}
		
		public static string GetResponseText( this MessageSlideType messageSlideType )
		{
		    switch ( messageSlideType )
		    {
		        case MessageSlideType.None:
		            return String.Empty;

		        case MessageSlideType.Correct:
		            return Properties.CaptureResources.Resources.MessageSlideCorrectResponseText;

		        case MessageSlideType.InCorrect:
		            return Properties.CaptureResources.Resources.MessageSlideIncorrectResponseText;
		            
		        case MessageSlideType.MaxAttempts:
 		            return Properties.CaptureResources.Resources.MessageSlideMaxAttemptsResponseText;

		        case MessageSlideType.Invalid:
		            return Properties.CaptureResources.Resources.MessageSlideInvalidResponseText;

		        case MessageSlideType.Results:
		            return Properties.CaptureResources.Resources.MessageSlideResultsResponseText;

		        default:
		            throw new ArgumentOutOfRangeException(nameof(messageSlideType));
		    }
		}
		
		public static string GetButton1Text( this MessageSlideType messageSlideType )
		{
		    switch ( messageSlideType )
		    {
		        case MessageSlideType.None:
		            return String.Empty;

		        case MessageSlideType.Correct:
		            return Properties.CaptureResources.Resources.MessageSlideViewResults;

		        case MessageSlideType.InCorrect:
		            return Properties.CaptureResources.Resources.MessageSlideTryAgain;

		        case MessageSlideType.MaxAttempts:
		            return Properties.CaptureResources.Resources.MessageSlideContinue;

		        case MessageSlideType.Invalid:
		            return Properties.CaptureResources.Resources.MessageSlideContinue;
		        
		        case MessageSlideType.Results:
		            return Properties.CaptureResources.Resources.MessageSlideReview;
		            
		        default:
		            throw new ArgumentOutOfRangeException(nameof(messageSlideType));
		    }
		}
		
		/// <summary>
		/// Correct and Invalid have no second button, so they lay out one centred button.
		/// </summary>
		public static string GetButton2Text( this MessageSlideType messageSlideType )
		{
		    switch ( messageSlideType )
		    {
		        case MessageSlideType.None:
		            return String.Empty;

		        case MessageSlideType.Correct:
		            return String.Empty;

		        case MessageSlideType.InCorrect:
		            return Properties.CaptureResources.Resources.MessageSlideViewResults;

		        case MessageSlideType.MaxAttempts:
		            return Properties.CaptureResources.Resources.MessageSlideReview;

		        case MessageSlideType.Invalid:
		            return String.Empty;

		        case MessageSlideType.Results:
		            return Properties.CaptureResources.Resources.MessageSlideContinue;

		        default:
		            throw new ArgumentOutOfRangeException(nameof(messageSlideType));
		    }
		}		
	}
}
