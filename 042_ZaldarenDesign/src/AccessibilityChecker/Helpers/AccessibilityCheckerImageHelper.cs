/*
 * Builds four lookup tables, one for each of the En, Fr, De and Es suffixes, that map an
 * accessibility issue code to a bitmap from the stock image resources. Each table is kept in its
 * own static field. A property fills its field the first time it is read, so one table's images
 * are decoded without loading the other three. The four tables hold the same sixteen issue codes,
 * in the same order, and differ only in which stock image each code points to. Codes outside those
 * sixteen, such as the scene and slide title codes, have no entry in any table.
 */
using Zaldaren.Resources;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Zaldaren.Wpf;
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.AccessibilityChecker.Helpers;

/// <summary>
/// Holds only static state, and nothing here resets a field once it is set. A table and all sixteen
/// of its bitmaps therefore stay in memory for the rest of the process after the first read.
/// </summary>
internal static class AccessibilityCheckerImageHelper
{
	/// <summary>
	/// Cache behind IssueToImageEn. Null means the table has not been built yet. It is declared as
	/// Dictionary so the collection initializer can call Add, while callers only get the read-only
	/// interface.
	/// </summary>
	private static Dictionary<IssueCode, BitmapImage>? issueToImageEn;
	/// <summary>
	/// Cache behind IssueToImageFr, null until that property is first read.
	/// </summary>
	private static Dictionary<IssueCode, BitmapImage>? issueToImageFr;
	/// <summary>
	/// Cache behind IssueToImageDe, null until that property is first read.
	/// </summary>
	private static Dictionary<IssueCode, BitmapImage>? issueToImageDe;
	/// <summary>
	/// Cache behind IssueToImageEs, null until that property is first read.
	/// </summary>
	private static Dictionary<IssueCode, BitmapImage>? issueToImageEs;

	/// <summary>
	/// The ??= operator assigns only when the field is null. The first read runs the initializer,
	/// and later reads return the same dictionary without calling StockResources again. On that
	/// first read all sixteen images are fetched and converted one after another on the calling
	/// thread. The initializer calls Add for each pair, so listing a code twice would throw
	/// ArgumentException and leave the field null for the next read to try again. Reading a code
	/// outside the sixteen keys through the indexer throws KeyNotFoundException, while TryGetValue
	/// returns false instead.
	/// </summary>
	internal static IReadOnlyDictionary<IssueCode, BitmapImage> IssueToImageEn
		=> issueToImageEn ??= new()
		{
			{IssueCode.A11yIssueDisabledAccessibilityControls, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledAccessibilityControls32).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledVideoControlBar, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledVideoControlBar32).ToBitmapImage()},
			{IssueCode.A11yIssueBackgroundAudioNotPaused, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueBackgroundAudioNotPaused32).ToBitmapImage()},
			{IssueCode.A11yIssueBackgroundAudioVolume, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueBackgroundAudioVolume32).ToBitmapImage()},
			{IssueCode.A11yIssueMissingCaptions, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingCaptions32).ToBitmapImage()},
			{IssueCode.A11yIssueTargetSize, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueTargetSize32).ToBitmapImage()},
			{IssueCode.A11yIssueMarkerAnimations, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMarkerAnimations32).ToBitmapImage()},
			{IssueCode.A11yIssueMissingPlayPause, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingPlayPause32).ToBitmapImage()},
			{IssueCode.A11yIssueRestrictedOrientation, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueRestrictedOrientation32).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledSkipNav, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledSkipNav32).ToBitmapImage()},
			{IssueCode.A11yIssueSlideAdvancesAutomatically, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueSlideAdvancesAutomatically32).ToBitmapImage()},
			{IssueCode.A11yIssueMissingTextStyles, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingTextStyles32).ToBitmapImage()},
			{IssueCode.A11yIssueMissingModernText, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingModernText32).ToBitmapImage()},
			{IssueCode.A11yIssueVideoSetToAutoplay, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueVideoSetToAutoplay32).ToBitmapImage()},
			{IssueCode.A11yIssueMinimumFontSize, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMinimumFontSize32).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledPlaybackSpeed, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledPlaybackSpeed32).ToBitmapImage()},
		};

	/// <summary>
	/// Holds the same sixteen keys as IssueToImageEn, and each value comes from the stock image
	/// whose name adds the FR suffix. A caller that switches from the English table to this one
	/// finds an entry for every code it found before. Building this table does not touch the
	/// English cache, and the English cache does not build this one.
	/// </summary>
	internal static IReadOnlyDictionary<IssueCode, BitmapImage> IssueToImageFr
		=> issueToImageFr ??= new()
		{
			{IssueCode.A11yIssueDisabledAccessibilityControls, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledAccessibilityControls32FR).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledVideoControlBar, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledVideoControlBar32FR).ToBitmapImage()},
			{IssueCode.A11yIssueBackgroundAudioNotPaused, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueBackgroundAudioNotPaused32FR).ToBitmapImage()},
			{IssueCode.A11yIssueBackgroundAudioVolume, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueBackgroundAudioVolume32FR).ToBitmapImage()},
			{IssueCode.A11yIssueMissingCaptions, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingCaptions32FR).ToBitmapImage()},
			{IssueCode.A11yIssueTargetSize, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueTargetSize32FR).ToBitmapImage()},
			{IssueCode.A11yIssueMarkerAnimations, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMarkerAnimations32FR).ToBitmapImage()},
			{IssueCode.A11yIssueMissingPlayPause, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingPlayPause32FR).ToBitmapImage()},
			{IssueCode.A11yIssueRestrictedOrientation, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueRestrictedOrientation32FR).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledSkipNav, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledSkipNav32FR).ToBitmapImage()},
			{IssueCode.A11yIssueSlideAdvancesAutomatically, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueSlideAdvancesAutomatically32FR).ToBitmapImage()},
			{IssueCode.A11yIssueMissingTextStyles, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingTextStyles32FR).ToBitmapImage()},
			{IssueCode.A11yIssueMissingModernText, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingModernText32FR).ToBitmapImage()},
			{IssueCode.A11yIssueVideoSetToAutoplay, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueVideoSetToAutoplay32FR).ToBitmapImage()},
			{IssueCode.A11yIssueMinimumFontSize, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMinimumFontSize32FR).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledPlaybackSpeed, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledPlaybackSpeed32FR).ToBitmapImage()},
		};

	/// <summary>
	/// Matches the other tables key for key. Its images come from the names ending in DE, and it is
	/// built only on its own first read.
	/// </summary>
	internal static IReadOnlyDictionary<IssueCode, BitmapImage> IssueToImageDe
		=> issueToImageDe ??= new()
		{
			{IssueCode.A11yIssueDisabledAccessibilityControls, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledAccessibilityControls32DE).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledVideoControlBar, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledVideoControlBar32DE).ToBitmapImage()},
			{IssueCode.A11yIssueBackgroundAudioNotPaused, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueBackgroundAudioNotPaused32DE).ToBitmapImage()},
			{IssueCode.A11yIssueBackgroundAudioVolume, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueBackgroundAudioVolume32DE).ToBitmapImage()},
			{IssueCode.A11yIssueMissingCaptions, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingCaptions32DE).ToBitmapImage()},
			{IssueCode.A11yIssueTargetSize, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueTargetSize32DE).ToBitmapImage()},
			{IssueCode.A11yIssueMarkerAnimations, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMarkerAnimations32DE).ToBitmapImage()},
			{IssueCode.A11yIssueMissingPlayPause, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingPlayPause32DE).ToBitmapImage()},
			{IssueCode.A11yIssueRestrictedOrientation, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueRestrictedOrientation32DE).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledSkipNav, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledSkipNav32DE).ToBitmapImage()},
			{IssueCode.A11yIssueSlideAdvancesAutomatically, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueSlideAdvancesAutomatically32DE).ToBitmapImage()},
			{IssueCode.A11yIssueMissingTextStyles, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingTextStyles32DE).ToBitmapImage()},
			{IssueCode.A11yIssueMissingModernText, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingModernText32DE).ToBitmapImage()},
			{IssueCode.A11yIssueVideoSetToAutoplay, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueVideoSetToAutoplay32DE).ToBitmapImage()},
			{IssueCode.A11yIssueMinimumFontSize, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMinimumFontSize32DE).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledPlaybackSpeed, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledPlaybackSpeed32DE).ToBitmapImage()},
		};

	/// <summary>
	/// Holds the same sixteen codes as the other three tables, mapped to the images whose names end
	/// in ES. Like the others, its bitmaps are decoded on the first read and reused after that.
	/// </summary>
	internal static IReadOnlyDictionary<IssueCode, BitmapImage> IssueToImageEs
		=> issueToImageEs ??= new()
		{
			{IssueCode.A11yIssueDisabledAccessibilityControls, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledAccessibilityControls32ES).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledVideoControlBar, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledVideoControlBar32ES).ToBitmapImage()},
			{IssueCode.A11yIssueBackgroundAudioNotPaused, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueBackgroundAudioNotPaused32ES).ToBitmapImage()},
			{IssueCode.A11yIssueBackgroundAudioVolume, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueBackgroundAudioVolume32ES).ToBitmapImage()},
			{IssueCode.A11yIssueMissingCaptions, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingCaptions32ES).ToBitmapImage()},
			{IssueCode.A11yIssueTargetSize, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueTargetSize32ES).ToBitmapImage()},
			{IssueCode.A11yIssueMarkerAnimations, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMarkerAnimations32ES).ToBitmapImage()},
			{IssueCode.A11yIssueMissingPlayPause, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingPlayPause32ES).ToBitmapImage()},
			{IssueCode.A11yIssueRestrictedOrientation, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueRestrictedOrientation32ES).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledSkipNav, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledSkipNav32ES).ToBitmapImage()},
			{IssueCode.A11yIssueSlideAdvancesAutomatically, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueSlideAdvancesAutomatically32ES).ToBitmapImage()},
			{IssueCode.A11yIssueMissingTextStyles, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingTextStyles32ES).ToBitmapImage()},
			{IssueCode.A11yIssueMissingModernText, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMissingModernText32ES).ToBitmapImage()},
			{IssueCode.A11yIssueVideoSetToAutoplay, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueVideoSetToAutoplay32ES).ToBitmapImage()},
			{IssueCode.A11yIssueMinimumFontSize, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueMinimumFontSize32ES).ToBitmapImage()},
			{IssueCode.A11yIssueDisabledPlaybackSpeed, StockResources.GetImage(StockImages.AccessibilityCheckerA11yIssueDisabledPlaybackSpeed32ES).ToBitmapImage()},
		};
}
