/*
 * Helpers that connect WPF to Windows Forms and System.Drawing. They wrap a WPF window's handle
 * for WinForms APIs, convert icons and images into frozen or decoded WPF image sources, and walk a
 * logical tree for elements of one type.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;

namespace Zaldaren.Wpf;

public static class Extensions
{
	public static IWin32Window AsLegacyWindow(this System.Windows.Window window)
	{
		// The NativeWindow only attaches to the existing handle and creates no window. The handle
		// is zero if the WPF window has not been shown yet.
		var legacyWindow = new NativeWindow();
		legacyWindow.AssignHandle(new System.Windows.Interop.WindowInteropHelper(window).Handle);
		return legacyWindow;
	}

	public static ImageSource ToImageSource(this Icon icon)
	{
		// The stream is rewound after saving and is not disposed, because the decoder keeps
		// reading from it.
		var stream = new MemoryStream();
		icon.Save(stream);
		stream.Position = 0;

		var decoder = new IconBitmapDecoder(
			stream,
			BitmapCreateOptions.None,
			BitmapCacheOption.Default);

		// Only the first frame is returned, so any other sizes stored in the icon are dropped.
		return decoder.Frames[0];
	}

	public static BitmapImage ToBitmapImage(this Image image)
	{
		using (var stream = image.ToStream())
		{
			return stream.ToBitmapImage();
		}
	}

	public static BitmapImage ToBitmapImage(this Stream stream)
	{
		var bitmap = new BitmapImage();
		bitmap.BeginInit();
		bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
		// OnLoad reads the whole stream during EndInit, which lets ToBitmapImage(Image) dispose
		// its stream straight afterwards. Freeze makes the bitmap usable from other threads.
		bitmap.CacheOption = BitmapCacheOption.OnLoad;
		bitmap.StreamSource = stream;
		bitmap.EndInit();
		bitmap.Freeze();

		return bitmap;
	}

	/// <summary>
	/// Walks the tree depth-first and yields a parent before its children. The starting object is
	/// included when it matches, and logical children that are not DependencyObjects, such as plain
	/// strings, are skipped.
	/// </summary>
	public static IEnumerable<T> FindLogicalChildren<T>(this DependencyObject obj)
		where T : DependencyObject
	{
		if (obj == null)
		{
			yield break;
		}

		if (obj is T tChild)
		{
			yield return tChild;
		}

		foreach (var child in LogicalTreeHelper.GetChildren(obj).OfType<DependencyObject>())
		{
			foreach (var grandchild in child.FindLogicalChildren<T>())
			{
				yield return grandchild;
			}
		}
	}

	private static Stream ToStream(this Image image)
	{
		var stream = new MemoryStream();
		image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
		stream.Position = 0;

		return stream;
	}
}
