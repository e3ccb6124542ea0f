/*
 * Extension methods map each MessageSlideType to four resource strings: the slide name, its
 * response text and the labels of a first and second button. The none value gives an empty string
 * in all four, and any value other than the six listed throws ArgumentOutOfRangeException.
 * MessageSlide reads an empty string as a signal to skip that shape, so these tables decide which
 * text boxes and how many buttons each slide receives.
 */
using System;
using Zaldaren.Enums;

namespace ElbeLia
{
	
	public static class MessageSlideTypeInfo
	{
		/// <summary>
		/// Feeds MessageSlide's Name, DefaultName and title text; the slide only calls it with none
		/// after checking for that value, so a typed slide with an unlisted value throws here.
		/// </summary>
		public static string GetName( this MessageSlideType messageSlideType )
		{
		    switch ( messageSlideType )
		    {
		        case MessageSlideType.none:
		            return String.Empty;

		        case MessageSlideType.correct:
		            return Properties.CaptureResources.Resources.MessageSlideCorrectName;

		        case MessageSlideType.incorrect:
		            return Properties.CaptureResources.Resources.MessageSlideIncorrectName;

		        case MessageSlideType.maxattempts:
		            return Properties.CaptureResources.Resources.MessageSlideMaxAttempts;

		        case MessageSlideType.invalid:
		            return Properties.CaptureResources.Resources.MessageSlideInvalidAnswer;

		        case MessageSlideType.results:
		            return Properties.CaptureResources.Resources.MessageSlideResultsName;

                default:
		            throw new ArgumentOutOfRangeException(nameof(messageSlideType));
		    }
		}
		
		/// <summary>
		/// Becomes the centered body text box under the title.
		/// </summary>
		public static string GetResponseText( this MessageSlideType messageSlideType )
		{
		    switch ( messageSlideType )
		    {
		        case MessageSlideType.none:
		            return String.Empty;

		        case MessageSlideType.correct:
		            return Properties.CaptureResources.Resources.MessageSlideCorrectResponseText;

		        case MessageSlideType.incorrect:
		            return Properties.CaptureResources.Resources.MessageSlideIncorrectResponseText;
		            
		        case MessageSlideType.maxattempts:
 		            return Properties.CaptureResources.Resources.MessageSlideMaxAttemptsResponseText;

		        case MessageSlideType.invalid:
		            return Properties.CaptureResources.Resources.MessageSlideInvalidResponseText;

		        case MessageSlideType.results:
		            return Properties.CaptureResources.Resources.MessageSlideResultsResponseText;

		        default:
		            throw new ArgumentOutOfRangeException(nameof(messageSlideType));
		    }
		}
		
		/// <summary>
		/// Every type except none yields a label, so every typed slide gets a first button;
		/// maxattempts and invalid share the Continue label.
		/// </summary>
		public static string GetButton1Text( this MessageSlideType messageSlideType )
		{
		    switch ( messageSlideType )
		    {
		        case MessageSlideType.none:
		            return String.Empty;

		        case MessageSlideType.correct:
		            return Properties.CaptureResources.Resources.MessageSlideViewResults;

		        case MessageSlideType.incorrect:
		            return Properties.CaptureResources.Resources.MessageSlideTryAgain;

		        case MessageSlideType.maxattempts:
		            return Properties.CaptureResources.Resources.MessageSlideContinue;

		        case MessageSlideType.invalid:
		            return Properties.CaptureResources.Resources.MessageSlideContinue;
		        
		        case MessageSlideType.results:
		            return Properties.CaptureResources.Resources.MessageSlideReview;
		            
		        default:
		            throw new ArgumentOutOfRangeException(nameof(messageSlideType));
		    }
		}
		
		/// <summary>
		/// Correct and invalid return empty, so those slides get a single centered button, while
		/// incorrect, maxattempts and results get two side by side.
		/// </summary>
		public static string GetButton2Text( this MessageSlideType messageSlideType )
		{
		    switch ( messageSlideType )
		    {
		        case MessageSlideType.none:
		            return String.Empty;

		        case MessageSlideType.correct:
		            return String.Empty;

		        case MessageSlideType.incorrect:
		            return Properties.CaptureResources.Resources.MessageSlideViewResults;

		        case MessageSlideType.maxattempts:
		            return Properties.CaptureResources.Resources.MessageSlideReview;

		        case MessageSlideType.invalid:
		            return String.Empty;

		        case MessageSlideType.results:
		            return Properties.CaptureResources.Resources.MessageSlideContinue;

		        default:
		            throw new ArgumentOutOfRangeException(nameof(messageSlideType));
		    }
		}		
	}
}
