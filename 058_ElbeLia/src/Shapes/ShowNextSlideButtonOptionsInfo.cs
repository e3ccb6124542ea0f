/*
 * Maps each next-slide-button option to its localized description text from the capture resources.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using Zaldaren.Enums;
using ElbeLia.Properties;

namespace ElbeLia.Shapes;

internal static class ShowNextSlideButtonOptionsInfo
{
	/// <summary>
	/// Only Never, Always and WhenComplete have texts. Any other value, such as an undefined cast
	/// integer, throws ArgumentOutOfRangeException.
	/// </summary>
	public static string GetDescription(this ShowNextSlideButtonOptions showNextSlideButtonOptions)
	{
		return showNextSlideButtonOptions switch
		{
			ShowNextSlideButtonOptions.Never => CaptureResources.Resources.ShowNextSlideButtonOptionsNever, 
			ShowNextSlideButtonOptions.Always => CaptureResources.Resources.ShowNextSlideButtonOptionsAlways, 
			ShowNextSlideButtonOptions.WhenComplete => CaptureResources.Resources.ShowNextSlideButtonOptionsWhenComplete, 
			_ => throw new ArgumentOutOfRangeException("showNextSlideButtonOptions"), 
		};
	}
}
