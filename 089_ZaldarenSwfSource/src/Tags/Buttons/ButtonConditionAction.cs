/*
 * Serializes one button condition record: eight transition flags, a 7-bit key code, a ninth flag,
 * then an action list closed by a zero byte. Write builds the record body in a scratch memory
 * stream first so it can put the body's size in front of it. That size depends on whether this
 * record is the last entry of the DefineButton2 found in the writer context under "tag". Read
 * starts at the flag bits, not at the size word Write emits, and collects decoded actions into
 * Actions through an ActionReader event.
 */
using System;
using Zaldaren;
using Zaldaren.IO;
using Zaldaren.SwfSource.Tags.Actions;

namespace Zaldaren.SwfSource.Tags.Buttons
{
    /// <summary>
    /// A button condition action.
    /// </summary>
    public sealed class ButtonConditionAction : IBitStreamWriteable, IBitStreamReadable
    {
        /// <summary>
        /// Read ORs bits into this set without clearing it, so reading twice into one instance
        /// keeps the earlier flags, and Actions likewise keeps growing.
        /// </summary>
        private ButtonActionConditions conditions;
        /// <summary>
        /// Only 7 bits of it are stored in the record, so a key code must fit in 0 to 127 to
        /// survive a round trip.
        /// </summary>
        private char keyPress;

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            using (Zaldaren.IO.NativeMemoryStream actionArray = new Zaldaren.IO.NativeMemoryStream())
            {
                BitStreamWriter actionArrayWriter = new BitStreamWriter(actionArray);
                // Flag order here must match Read bit for bit; these eight bits, the 7-bit key
                // code and the ninth flag together fill exactly two bytes.
                actionArrayWriter.Write((conditions & ButtonActionConditions.IdleToOverDown) != 0);
                actionArrayWriter.Write((conditions & ButtonActionConditions.OutDownToIdle) != 0);
                actionArrayWriter.Write((conditions & ButtonActionConditions.OutDownToOverDown) != 0);
                actionArrayWriter.Write((conditions & ButtonActionConditions.OverOutToOutDown) != 0);
                actionArrayWriter.Write((conditions & ButtonActionConditions.OverDownToOverUp) != 0);
                actionArrayWriter.Write((conditions & ButtonActionConditions.OverUpToOverDown) != 0);
                actionArrayWriter.Write((conditions & ButtonActionConditions.OverUpToIdle) != 0);
                actionArrayWriter.Write((conditions & ButtonActionConditions.IdleToOverUp) != 0);
                actionArrayWriter.WriteBits((uint)this.keyPress, 7);
                actionArrayWriter.Write((conditions & ButtonActionConditions.OverDownToIdle) != 0);

                foreach (TagBase actionTag in this.Actions)
                {
                    actionArrayWriter.Write(actionTag);
                }

                actionArrayWriter.Write((byte)0);
                // Flushing pushes any pending bits into actionArray so that Position below counts
                // the whole body.
                actionArrayWriter.Flush();

                // The size word is the offset from its own start to the next record, its two bytes
                // included, or 0 for the button's last record.
                var button = writer.Context["tag"] as DefineButton2;
                // A non-final record with a 20-byte body writes 22, while the button's final
                // record writes 0; with no DefineButton2 in the context, every record gets the
                // nonzero offset.
                writer.Write((ushort)(button != null && button.Actions.IndexOf(this) == button.Actions.Count - 1 ? 0 : actionArray.Position + 2));
                writer.Flush();
                // The writer is flushed first so that the copied body lands right after the size
                // bytes.
                actionArray.FullCopyTo(writer.Stream);
            }
        }

        #endregion

        #region IBitStreamReadable Members

        public void Read(BitStreamReader reader)
        {
            if (reader.ReadBit()) conditions |= ButtonActionConditions.IdleToOverDown;
            if (reader.ReadBit()) conditions |= ButtonActionConditions.OutDownToIdle;
            if (reader.ReadBit()) conditions |= ButtonActionConditions.OutDownToOverDown;
            if (reader.ReadBit()) conditions |= ButtonActionConditions.OverOutToOutDown;
            if (reader.ReadBit()) conditions |= ButtonActionConditions.OverDownToOverUp;
            if (reader.ReadBit()) conditions |= ButtonActionConditions.OverUpToOverDown;
            if (reader.ReadBit()) conditions |= ButtonActionConditions.OverUpToIdle;
            if (reader.ReadBit()) conditions |= ButtonActionConditions.IdleToOverUp;

            this.keyPress = (char)reader.ReadBits(7);

            if (reader.ReadBit()) conditions |= ButtonActionConditions.OverDownToIdle;
            // Actions are read as whole bytes, so any partial byte is skipped first.
            reader.Align();

            ActionReader ar = new ActionReader();
            // Each action the reader decodes is appended to Actions in stream order through this
            // handler.
            ar.ActionRead += new ActionReadEventHandler(ActionReader_ActionRead);
            ar.Read(reader);
        }

        private void ActionReader_ActionRead(object sender, ActionReadEventArgs e)
        {
            this.Actions.Add(e.Action);
        }

        public Zaldaren.SwfSource.Tags.Actions.ActionRecordCollection Actions { get; } = new Zaldaren.SwfSource.Tags.Actions.ActionRecordCollection();

        #endregion

    }
}
