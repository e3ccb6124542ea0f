/*
 * Acts as the pipe server for a Burn engine running a package in embedded mode, and turns its
 * progress messages into installation callback calls. Run creates a single-instance, byte-mode
 * pipe under the configured name, and Connect then performs the handshake. PumpMessages reads
 * messages until EmbeddedMessage.ReadMessage returns false and sends progress messages to the
 * callback. It answers every message read with a reply that carries the message's Result.
 * EmbeddedMessage and its subclasses parse little-endian payloads and write those replies back on
 * the same pipe.
 */
using System;
using System.Buffers;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.Utility;
using Serilog;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal sealed partial class BurnEmbeddedRunner
{
   private readonly BurnEmbeddedArguments embeddedArguments;
   private readonly IInstallationCallback installationCallback;

   public BurnEmbeddedRunner(BurnEmbeddedArguments embeddedArguments, IInstallationCallback installationCallback)
   {
      this.embeddedArguments = embeddedArguments;
      this.installationCallback = installationCallback;
   }

   public void Run()
   {
      PipeSecurity pipeSecurity = new();
      // The rule is granted to the World SID, so any account may connect with these data,
      // attribute, permission-read and new-instance rights; the server allows one instance, hence
      // one client.
      pipeSecurity.SetAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                                    PipeAccessRights.ReadData | PipeAccessRights.WriteData | PipeAccessRights.ReadAttributes | PipeAccessRights.WriteAttributes |
                                                    PipeAccessRights.ReadExtendedAttributes | PipeAccessRights.WriteExtendedAttributes | PipeAccessRights.CreateNewInstance |
                                                    PipeAccessRights.ReadPermissions, AccessControlType.Allow));
      using NamedPipeServerStream pipe = new(embeddedArguments.PipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.None, 0, 0, pipeSecurity);
      // The handshake must finish before any message is read, and the pipe is disposed as soon as
      // the message loop ends and Run returns.
      Connect(pipe);
      PumpMessages(pipe);
   }

   private void Connect(NamedPipeServerStream pipe)
   {
      // This is basically an inline copy of the process in Burn.ProcessPackage when using a PipeConnection
      // - BundlePackageEngine.cs part of the WiX Toolset v5.0.1 source https://github.com/wixtoolset/wix/blob/2bf1b563a13d186e04ecd8bff4ac26d9fe9cfa08/src/burn/engine/packages.cpp#L1876
      // - WriteInt32ToPipe https://github.com/wixtoolset/wix/blob/2bf1b563a13d186e04ecd8bff4ac26d9fe9cfa08/src/burn/engine/pipe.cpp#L502

      pipe.WaitForConnection();
      // Order matters: a length-prefixed secret, then the process id as four bytes, then one
      // four-byte reply from the client, whose value and success flag are not used.
      WriteSecretToPipe(pipe, embeddedArguments.PipeSecret);
      WriteInt32ToPipe(pipe, embeddedArguments.ProcessId);
      TryReadUInt32FromPipe(pipe, out uint _);
   }

   private void PumpMessages(NamedPipeServerStream pipe)
   {
      while (EmbeddedMessage.ReadMessage(pipe, out EmbeddedMessage? message)) // Process messages until error or EOF
      {
         switch (message)
         {
            case EmbeddedErrorMessage errorMessage:
               ProcessErrorMessage(errorMessage);
               break;

            case EmbeddedProgressMessage progressMessage:
               ProcessProgressMessage(progressMessage);
               break;
         }

         // Every message read gets a completion reply, including types the switch does not match;
         // an error message is answered with its default Result.
         message!.Complete();
      }
   }

   private static void ProcessErrorMessage(EmbeddedErrorMessage message)
   {
      // Even if the install succeeds the Burn engine can write an error message to the pipe if it was unable to elevate the running engine after the package was installed.
   }

   /// <summary>
   /// Only the overall percentage reaches the callback; ProgressPercentage is parsed but not
   /// forwarded.
   /// </summary>
   private void ProcessProgressMessage(EmbeddedProgressMessage message)
   {
      installationCallback.InstallProgressed(message.OverallProgressPercentage);
   }

   /// <summary>
   /// Reads exactly four bytes via ReliableRead and decodes them little-endian; if fewer arrive,
   /// for example on disconnect, it returns false with value 0.
   /// </summary>
   private static bool TryReadUInt32FromPipe(PipeStream pipe, out uint value)
   {
      Span<byte> sizeOrDataBuffer = stackalloc byte[4];
      if (pipe.ReliableRead(sizeOrDataBuffer) != sizeOrDataBuffer.Length)
      {
         value = 0;
         return false;
      }

      value = sizeOrDataBuffer.ReadUInt32LittleEndian();
      return true;
   }

   /// <summary>
   /// BitConverter uses the machine byte order, which is little-endian on x86 and Arm64 Windows,
   /// matching the little-endian reads on the other side.
   /// </summary>
   private static void WriteInt32ToPipe(PipeStream pipe, int value)
   {
      byte[] data = BitConverter.GetBytes(value);
      pipe.Write(data, 0, data.Length);
   }

   /// <summary>
   /// Same framing as WriteInt32ToPipe, used for the reply header values in Complete.
   /// </summary>
   private static void WriteUInt32ToPipe(PipeStream pipe, uint value)
   {
      byte[] data = BitConverter.GetBytes(value);
      pipe.Write(data, 0, data.Length);
   }

   /// <summary>
   /// Frame is a four-byte byte count followed by UTF-16LE bytes with no terminator; for example
   /// "ab" is sent as count 4 followed by 61 00 62 00.
   /// </summary>
   private static void WriteSecretToPipe(PipeStream pipe, string secret) // https://github.com/wixtoolset/wix/blob/2bf1b563a13d186e04ecd8bff4ac26d9fe9cfa08/src/burn/engine/pipe.cpp#L527
   {
      byte[] secretBytes = Encoding.Unicode.GetBytes(secret);
      if (secretBytes.LongLength > int.MaxValue)
      {
         throw new OverflowException("Secret is too long") { Data = { { "SecretSize", secretBytes.LongLength } } };
      }

      WriteInt32ToPipe(pipe, secretBytes.Length);
      pipe.Write(secretBytes, 0, secretBytes.Length);
   }

   /// <summary>
   /// These numbers are written as Int32 by Complete, so they must keep the values the engine
   /// expects.
   /// </summary>
   private enum BundleResult
   {
      Error = -1,
      None = 0,
      Ok = 1,
      Cancel = 2,
      Abort = 3,
      Retry = 4,
      Ignore = 5,
      Yes = 6,
      No = 7,
      Close = 8,
      Help = 9,
      TryAgain = 10,
      Continue = 11
   }

   // Embedded messages are defined in code/engine/pipe.cpp (line 911 onwards) with the exception of error messages https://github.com/wixtoolset/wix/blob/2bf1b563a13d186e04ecd8bff4ac26d9fe9cfa08/src/burn/engine/error.cpp#L499
   private enum BurnEmbeddedMessageId : uint
   {
      /// <summary>
      /// Progress takes the next value, 2.
      /// </summary>
      Error = 1,
      Progress
   }

   private partial class EmbeddedMessage
   {
      /// <summary>
      /// Keeps the pipe so Complete writes its reply on the same connection the message came from.
      /// </summary>
      protected EmbeddedMessage(PipeStream pipe)
      {
         Pipe = pipe;
      }

      private PipeStream Pipe { get; }
      /// <summary>
      /// Defaults to BundleResult.None (0) unless it is set before Complete.
      /// </summary>
      public BundleResult Result { get; set; }

      /// <summary>
      /// Reply is three four-byte values: a fixed reply id, a payload size of 4, then the result as
      /// Int32.
      /// </summary>
      public void Complete()
      {
         WriteUInt32ToPipe(Pipe, 0xF0000002);
         WriteUInt32ToPipe(Pipe, 4); // Data size followed by the data - https://github.com/wixtoolset/wix/blob/2bf1b563a13d186e04ecd8bff4ac26d9fe9cfa08/src/burn/engine/pipe.cpp#L852
         WriteInt32ToPipe(Pipe, (int)Result);
      }

      /// <summary>
      /// Reads a uint character count, then that many UTF-16 code units, and advances offset past
      /// both. Example: a count of 3 read at offset 0 leaves offset at 4, so six bytes are taken
      /// from 4 and offset ends at 10.
      /// </summary>
      protected static string ReadStringFromData(ReadOnlySpan<byte> messageData, ref int offset)
      {
         // This is basically a reverse copy of the write process in BurnEmbeddedProcessHandler.cs part of WiX Toolset v5.0.1 source
         //       BOOL WINAPI MessageHandler(BURN_ENGINE_MESSAGE* pMessage, const BURN_VARIABLES*, LRESULT* result, LPVOID lpContext)
         // https://github.com/wixtoolset/wix/blob/2bf1b563a13d186e04ecd8bff4ac26d9fe9cfa08/src/dtf/netfx/burnProcess/BurnEmbeddedProcessHandler.cs#L573
         // -  WriteString(MemoryStream writer, string s)
         // https://github.com/wixtoolset/wix/blob/2bf1b563a13d186e04ecd8bff4ac26d9fe9cfa08/src/dtf/netfx/burnProcess/BurnEmbeddedProcessHandler.cs#L1004


         uint stringLength = messageData.ReadUInt32LittleEndian(ref offset); // https://github.com/wixtoolset/wix/blob/2bf1b563a13d186e04ecd8bff4ac26d9fe9cfa08/src/burn/engine/pipe.cpp#L1046
         if (stringLength > int.MaxValue)
         {
            throw new OverflowException("Invalid string size") { Data = { { "StringLength", stringLength } } };
         }

         // Two bytes per UTF-16 code unit.
         uint bufferSize = stringLength * 2;
         if (stringLength * 2 > int.MaxValue)
         {
            throw new OverflowException("Invalid string size") { Data = { { "StringLength", stringLength } } };
         }

         int bufferSizeInt = (int)bufferSize;
         // checked turns an overflowing end position into an OverflowException instead of a
         // negative offset.
         int endOffset = checked(offset + bufferSizeInt);
         if (endOffset > messageData.Length + 1)
         {
            throw new InvalidDataException("Invalid message data") { Data = { { "BufferSize", bufferSizeInt }, { "DataSize", messageData.Length } } };
         }

         // Slice throws ArgumentOutOfRangeException if the string would run past the end of the
         // data.
         byte[] stringSpan = messageData.Slice(offset, bufferSizeInt).ToArray();
         offset = endOffset;

         return Encoding.Unicode.GetString(stringSpan);
      }
   }

   /// <summary>
   /// Payload is read in order from offset 0: Int32 code, length-prefixed UTF-16 message, Int32 UI
   /// hint.
   /// </summary>
   private sealed class EmbeddedErrorMessage : EmbeddedMessage
   {
      public EmbeddedErrorMessage(PipeStream pipe, ReadOnlySpan<byte> messageData) : base(pipe)
      {
         int offset = 0;
         Code = messageData.ReadInt32LittleEndian(ref offset); // https://github.com/wixtoolset/wix/blob/2bf1b563a13d186e04ecd8bff4ac26d9fe9cfa08/src/burn/engine/error.cpp#L499
         Message = ReadStringFromData(messageData, ref offset);
         UiHint = messageData.ReadInt32LittleEndian(ref offset);
      }

      public int Code { get; }
      public string Message { get; }
      public int UiHint { get; }
   }

   private sealed class EmbeddedProgressMessage : EmbeddedMessage
   {
      /// <summary>
      /// Payload is two consecutive little-endian Int32 values.
      /// </summary>
      public EmbeddedProgressMessage(PipeStream pipe, ReadOnlySpan<byte> messageData) : base(pipe)
      {
         int offset = 0;
         ProgressPercentage = messageData.ReadInt32LittleEndian(ref offset);
         OverallProgressPercentage = messageData.ReadInt32LittleEndian(ref offset);
      }

      public int ProgressPercentage { get; }
      public int OverallProgressPercentage { get; }
   }
}
