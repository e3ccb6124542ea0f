using System.Windows.Media.Imaging;
using System;

namespace ElbeLia.AI.Chat.Tools.Images;

/// <summary>
/// Opens the separate AI Image Editor UI.
/// </summary>
internal interface IAiImageEditorLauncher
{
   bool IsAvailable
   {
      get;
   }

   event EventHandler AvailabilityChanged;

   void Open(BitmapSource image);
}
