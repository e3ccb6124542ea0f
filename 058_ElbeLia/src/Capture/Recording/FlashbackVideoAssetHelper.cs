/*
 * Builds a file path in the temp folder whose name encodes each export option, so the same options
 * always give the same path.
 */
using Zaldaren;
using System.Drawing;
using System.IO;

using Zaldaren.Capture.Recording;

namespace ElbeLia.Capture.Recording;

public static class FlashbackVideoAssetHelper
{
	#region Methods

	public static string GenerateFilename(string uniqueKey, Size size, int startframe, int endframe, bool showMouseCursor, bool mute, ExportFormat format, KeyFrameFrequency keyFrameFrequency)
	{
		string arg1 = "nokeyframes";
		if (keyFrameFrequency == KeyFrameFrequency.EverySecond)
			arg1 = "keyframes";
		string arg2 = CommonUtils.GetDescriptionAttribute(format);
		// For example, key abc at 640x480, frames 0–100, cursor shown, not muted and EverySecond
		// gives abc_640_480_0_100_m1_s0_keyframes, with the format's description attribute as the
		// extension.
		return Path.Combine(Path.GetTempPath(), string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}.{8}", uniqueKey, size.Width, size.Height, startframe, endframe, showMouseCursor ? "m1" : "m0", mute ? "s1" : "s0", arg1, arg2));
	}

	#endregion
}
