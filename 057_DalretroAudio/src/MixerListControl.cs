/*
 * A list-type mixer control whose value is the index of the selected item. Values are read and
 * written as one 4-byte entry per item in an unmanaged buffer sized from the control's
 * cMultipleItems, with a single channel. Each buffer comes from a builder method and must be
 * released with FreeHGlobal by the method that asked for it.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    public class MixerListControl : MixerControl
    {
        private MixerLine[] _lines;
        #region MixerControl
        internal MixerListControl(MixerLine mixerLine, WinApi.MIXERCONTROL mc)
            : base(mixerLine, mc)
        {
        }

        protected override int GetValue()
        {
            WinApi.MIXERCONTROLDETAILS mxcd = GetMixerControlDetails();
            try
            {
                WinApi.mixerGetControlDetails(MixerID, ref mxcd, 0);
                // Returns the index of the first non-zero item; for example, entries 0,0,1,0 give
                // 2. When no entry is set or the control has no items, the result is -1.
                for (int index = 0; index < mxcd.cMultipleItems; index++)
                {
                    int value = Marshal.ReadInt32(mxcd.paDetails, index * 4);
                    if (value != 0)
                        return index;
                }
                return -1;
            }
            finally
            {
                Marshal.FreeHGlobal(mxcd.paDetails);
            }
        }

        private WinApi.MIXERCONTROLDETAILS GetMixerControlDetailsListText()
        {
            WinApi.MIXERCONTROLDETAILS mxcd;
            mxcd = new WinApi.MIXERCONTROLDETAILS();
            mxcd.cbStruct = (uint)Marshal.SizeOf(mxcd);
            mxcd.dwControlID = this._mc.dwControlID;
            mxcd.cMultipleItems = this._mc.cMultipleItems;
            mxcd.cChannels = 1;
            mxcd.cbDetails = (uint)Marshal.SizeOf(typeof(WinApi.MIXERCONTROLDETAILS_LISTTEXT));
            // Same layout as GetMixerControlDetails, but sized for list-text entries; the buffer
            // belongs to the caller.
            IntPtr paDetails = Marshal.AllocHGlobal((int)(mxcd.cChannels * mxcd.cbDetails * this._mc.cMultipleItems));
            mxcd.paDetails = paDetails;
            return mxcd;
        }

        private WinApi.MIXERCONTROLDETAILS GetMcd()
        {
            WinApi.MIXERCONTROLDETAILS mxcd = GetMixerControlDetailsListText();
            // This request passes a different flag from GetValue, so the buffer is filled with
            // list-text entries rather than values; the caller must free paDetails.
            WinApi.mixerGetControlDetails(this.MixerID, ref mxcd, 1);
            return mxcd;
        }

        protected override void SetValue(int value)
        {
            WinApi.MIXERCONTROLDETAILS mxcd = GetMixerControlDetails();
            for (int index = 0; index < mxcd.cMultipleItems; index++)
            {
                // Writes 1 for the chosen index and 0 for every other item, so at most one item is
                // selected; a value outside 0..cMultipleItems-1 writes all zeros.
                Marshal.WriteInt32(mxcd.paDetails, index * 4, index == value ? 1 : 0);
            }
            WinApi.mixerSetControlDetails(MixerID, ref mxcd, 0x80000000u);
            Marshal.FreeHGlobal(mxcd.paDetails);
        }

        private WinApi.MIXERCONTROLDETAILS GetMixerControlDetails()
        {
            WinApi.MIXERCONTROLDETAILS mxcd;
            mxcd = new WinApi.MIXERCONTROLDETAILS();
            mxcd.cbStruct = (uint)Marshal.SizeOf(mxcd);
            mxcd.dwControlID = this._mc.dwControlID;
            mxcd.cMultipleItems = this._mc.cMultipleItems;
            mxcd.cChannels = 1;
            mxcd.cbDetails = (uint)Marshal.SizeOf(typeof(WinApi.MIXERCONTROLDETAILS_SIGNED));
            IntPtr paDetails = Marshal.AllocHGlobal((int)(mxcd.cChannels * mxcd.cbDetails * this._mc.cMultipleItems));
            mxcd.paDetails = paDetails;
            return mxcd;
        }
        #endregion

    }
}
