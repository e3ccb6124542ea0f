using System.IO.Pipes;
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal sealed partial class BurnEmbeddedRunner
{
   private partial class EmbeddedMessage
   {
      /// <summary>
      /// Reads one message of the Burn pipe: its id, the size of its data, then the data. False at
      /// the end of the stream or on a short read. An id other than error or progress gives a plain
      /// message, answered with no result.
      /// </summary>
      public static bool ReadMessage(PipeStream pipe, out EmbeddedMessage? message)
      {
         message = null;
         if (!TryReadUInt32FromPipe(pipe, out uint messageId) || !TryReadUInt32FromPipe(pipe, out uint dataSize) || dataSize > int.MaxValue)
         {
            return false;
         }

         byte[] data = new byte[dataSize];
         if (pipe.ReliableRead(data) != data.Length)
         {
            return false;
         }

         message = (BurnEmbeddedMessageId)messageId switch
         {
            BurnEmbeddedMessageId.Error => new EmbeddedErrorMessage(pipe, data),
            BurnEmbeddedMessageId.Progress => new EmbeddedProgressMessage(pipe, data),
            _ => new EmbeddedMessage(pipe),
         };
         return true;
      }
   }
}
