/*
 * Holds at most one IMediaFile and keeps its reference count balanced. Taking a file adds one
 * count. Letting it go subtracts one, whether through Reset(), Reset(null), Dispose or replacement
 * by another file.
 */
namespace Zaldaren.Replay.Platform
{
   using System;
   using Zaldaren.Replay.Model.Media;


   internal class MediaFileReference : IDisposable
   {
      /// <summary>
      /// Only an explicit Dispose gives up the count; with disposing false nothing is done.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
         if (disposing)
         {
            Release();
         }
      }

      public void Dispose()
      {
         Dispose(true);
         System.GC.SuppressFinalize(this);
      }

      public MediaFileReference()
      {
      }

      public MediaFileReference(IMediaFile value)
      {
         Reset(value);
      }

      public IMediaFile Get()
      {
         return foreign;
      }

      public void Reset()
      {
         Release();
      }

      public void Reset(IMediaFile newValue)
      {
         // Passing the file already held changes nothing, so its count is not adjusted.
         if (!object.ReferenceEquals(foreign, newValue))
         {
            if (newValue != null)
            {
               newValue.AdjustReferenceCount(1);
            }

            IMediaFile previous = foreign;
            if (previous != null)
            {
               previous.AdjustReferenceCount(-1);
            }

            foreign = newValue;
         }
      }

      private void Release()
      {
         if (foreign != null)
         {
            foreign.AdjustReferenceCount(-1);
            // Clearing the field makes a second Release or Dispose do nothing.
            foreign = null;
         }
      }

      private IMediaFile foreign;
      /// <summary>
      /// Returns null when no file is held.
      /// </summary>
      public static IMediaFile op_MemberSelection(MediaFileReference reference)
      {
         return reference.foreign;
      }
   }
}
