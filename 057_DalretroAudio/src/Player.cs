using System;
using System.ComponentModel;
using System.Text;

namespace Dalretro.Audio
{
    /// <summary>
    /// MCI player component for playing audio files.
    /// </summary>
    [CLSCompliant(true)]
    [System.Drawing.ToolboxBitmap(typeof(Player), "Bitmap.Player.ico")]
    public class Player : Component
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the Player class.
        /// </summary>
        public Player()
        {}
        #endregion
        #region Properties
        private string _FileName = string.Empty;
        /// <summary>
        /// Gets or sets file name for playing. File should be one of these types: mp3, wav, wma, asf, aiff, mid, midi.
        /// </summary>
        [Description("Gets or sets file name for playing.")]
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }
        /// <summary>
        /// Pauses the audio playing.
        /// </summary>
        /// <returns></returns>
        public int Pause()
        {
            int err = WinApi.mciSendString("pause song", null, 0, 0);
            return err;
        }
        /// <summary>
        /// Play the audio
        /// </summary>
        /// <returns></returns>
        public int Play()
        {
            // Closing first lets Play reopen the "song" alias; any error from Close is ignored.
            int err = Close();
            // Quotes are stripped so the file name cannot end the quoted path inside the MCI
            // command; a null name becomes empty.
            string fileName = (_FileName ?? string.Empty).Replace("\"", string.Empty);
            err = WinApi.mciSendString("open \"" + fileName + "\" alias song", null, 0, 0);
            err = WinApi.mciSendString("play song", null, 0, 0);            
            // Only the play command's result is returned, so an open failure shows up as a play
            // failure.
            return err;
        }
        /// <summary>
        /// Stops the audio playing.
        /// </summary>
        /// <returns></returns>
        public int Stop()
        {
            int err = WinApi.mciSendString("stop song", null, 0, 0);
            return err;
        }
        /// <summary>
        /// Closes the file.
        /// </summary>
        /// <returns></returns>
        public int Close()
        {
            int err = WinApi.mciSendString("close song", null, 0, 0);
            return err;
        }
        /// <summary>
        /// Resumes the audio playing from a paused or stoped state.
        /// </summary>
        /// <returns></returns>
        public int Resume()
        {
            int err = WinApi.mciSendString("resume song", null, 0, 0);
            return err;
        }
        /// <summary>
        /// Returns the current device name being used to play.
        /// </summary>
        [Description("Gets the current device name being used to play.")]
        public string DeviceName
        {
            get
            {
                // 128 characters is the reply buffer handed to MCI; longer replies are cut short.
                int bufferlength = 128;    //Length of the buffer, as passed to mciSendString
                StringBuilder stringReturn = new StringBuilder(bufferlength);    //Stringbuilder that will containt the status value
                WinApi.mciSendString("sysinfo song installname",stringReturn, bufferlength, 0);
                return stringReturn.ToString(); 
            }
        }
        /// <summary>
        /// Gets or Sets the current speed of the device in frames per second.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Gets or Sets the current speed of the device in frames per second.")]
        public int Speed
        {
            get
            {
                try {
                    int bufferlength = 128;    //Length of the buffer, as passed to mciSendString
                    StringBuilder stringReturn = new StringBuilder(bufferlength);    //Stringbuilder that will containt the status value
                    WinApi.mciSendString("status song speed", stringReturn, bufferlength, 0);
                    // Any MCI failure leaves a reply that is not a number, and the parse error
                    // becomes -1.
                    return Int32.Parse(stringReturn.ToString());
                }
                catch {
                    return -1;
                }
            }
            // The value is sent as-is with no range check, and the MCI result is discarded.
            set {WinApi.mciSendString("set song speed " + value, null, 0, 0);}
        }
        /// <summary>
        /// Gets or sets the average volume to the left and right speaker.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Gets or sets the average volume to the left and right speaker.")]
        [Browsable(false)]
        public int Volume
        {
            get
            {
                try
                {
                int bufferlength = 128;    //Length of the buffer, as passed to mciSendString
                StringBuilder stringReturn = new StringBuilder(bufferlength);    //Stringbuilder that will containt the status value
                WinApi.mciSendString("status song volume", stringReturn, bufferlength, 0);
                return Int32.Parse(stringReturn.ToString());
                }
                catch
                {
        	        return -1;
                }
            }
            set{
        	    // Setting the volume ignores the MCI result, so a rejected value fails silently.
        	    WinApi.mciSendString("setaudio song volume to " + value, null, 0, 0);
            }
        }
        /// <summary>
        /// Gets or sets the average volume to the left speaker.
        /// </summary>
        [Description("Gets or sets the average volume to the left speaker.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int LeftVolume
        {
            get
            {
                try{
                    int bufferlength = 128;    //Length of the buffer, as passed to mciSendString
                    StringBuilder stringReturn = new StringBuilder(bufferlength);    //Stringbuilder that will containt the status value
                    WinApi.mciSendString("status song left volume", stringReturn, bufferlength, 0);
                    return Int32.Parse(stringReturn.ToString());
                }
                catch{
        	        return -1;
                }
            }
            set{
        	    WinApi.mciSendString("setaudio song left volume to " + value, null, 0, 0);
            }
        }
        /// <summary>
        /// Gets or sets the average volume to the right speaker.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Gets or sets the average volume to the right speaker.")]
        [Browsable(false)]
        public int RightVolume
        {
            get
            {
                try{
                    int bufferlength = 128;    //Length of the buffer, as passed to mciSendString
                    StringBuilder stringReturn = new StringBuilder(bufferlength);    //Stringbuilder that will containt the status value
                    WinApi.mciSendString("status song right volume", stringReturn, bufferlength, 0);
                    return Int32.Parse(stringReturn.ToString());
                }
                catch{
        	        return -1;
                }
            }
            set{
        	    WinApi.mciSendString("setaudio song right volume to " + value, null, 0, 0);
            }
        }
        /// <summary>
        /// Gets the current position in milliseconds.
        /// </summary>
        [Description("Gets the current position in milliseconds.")]
        public int PositionInMS
        {
            get
            {
                try
                {
                    int bufferlength = 128;    //Length of the buffer, as passed to mciSendString
                    StringBuilder stringReturn = new StringBuilder(bufferlength);    //Stringbuilder that will containt the status value
                    // The time format is forced to milliseconds before reading, because the
                    // position is reported in whatever format is current.
                    WinApi.mciSendString("set song time format milliseconds", null, 0, 0);
                    WinApi.mciSendString("status song position", stringReturn, bufferlength, 0);
                    return Int32.Parse(stringReturn.ToString());
                }
                catch
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// Plays/seeks to milliseconds you want.
        /// </summary>
        /// <param name="mS">Time in milliseconds to play/seek.</param>
        /// <returns></returns>
        public int ChangePosition(int mS)
        {
            // Starts at 1 but is always overwritten by one of the two branches.
            int err = 1;
            // While playing, playback jumps to the new position; otherwise it only seeks and stays
            // stopped.
            if (this.IsPlaying)
                err = WinApi.mciSendString("play song from " + mS, null, 0, 0);
            else
                err = WinApi.mciSendString("seek song to " + mS, null, 0, 0);
            return err;
        }
        /// <summary>
        /// Returns true if playing or false otherwise.
        /// </summary>
        [Description("Returns true if playing or false otherwise.")]
        public bool IsPlaying
        {
            get
            {
                // Compares with MCI's exact mode word, so any other state, or no open device,
                // gives false.
                bool _b = (Status == "playing");
                return _b;
            }
        }
        /// <summary>
        /// Gets current device status.
        /// </summary>
        [Description("Gets current device status.")]
        public string Status
        {
            get
            {
                int bufferlength = 128;    //Length of the buffer, as passed to mciSendString
                StringBuilder stringReturn = new StringBuilder(bufferlength);    //Stringbuilder that will containt the status value
                WinApi.mciSendString("status song mode", stringReturn, bufferlength, 0);
                return stringReturn.ToString();
            }
        }
        /// <summary>
        /// Closes all open audio devices.
        /// </summary>
        /// <returns></returns>
        public int CloseAudioDevices()
        {
            // "close all" closes every MCI device opened by this process, not just the "song"
            // alias.
            int err = WinApi.mciSendString("close all", null, 0, 0);
            return err;
        }
        /// <summary>
        /// Gets audio file duration in milliseconds.
        /// </summary>
        [Description("Gets audio file duration in milliseconds.")]
        public int DurationInMS
        {
            get
            {
                try
                {
                    int bufferlength = 128;    //Length of the buffer, as passed to mciSendString
                    StringBuilder stringReturn = new StringBuilder(bufferlength);    //Stringbuilder that will containt the status value
                    WinApi.mciSendString("status song length", stringReturn, bufferlength, 0);
                    // The length is in the current time format, so it is milliseconds only after
                    // PositionInMS has set that format.
                    return Int32.Parse(stringReturn.ToString());
                }
                catch
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// Gets MCI error text.
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        public static string GetErrorString(int err)
        {
            int cchText = 256;
            StringBuilder sb = new StringBuilder(cchText);
            WinApi.mciGetErrorString(err, sb, cchText);
            return sb.ToString();
        }
        #endregion
    }
}
