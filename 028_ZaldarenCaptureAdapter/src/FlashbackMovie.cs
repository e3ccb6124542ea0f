using System.Threading;
using BBFlashBackEditor;
using Microsoft.Extensions.Logging;
using System;
using Zaldaren.Capture.Model;

namespace Zaldaren.Capture.Adapter
{
    /// <summary>
    /// Wraps an engine movie. Size, frame count and rate are read once when it is built, so later
    /// edits such as DeleteFrames do not change what Width, Height, Frames and FramesPerSecond
    /// return.
    /// </summary>
    internal sealed class FlashbackMovie : IDisposable
    {
        #region Private fields

        private readonly int callingThreadId;
        private readonly int movieWidth;
        private readonly int movieHeight;
        private readonly int movieFrames;
        private readonly int movieFramesPerSecond;
        private readonly FBMovie fbMovie;
        private bool closed;

        #endregion

        #region Construction

        public FlashbackMovie(FBMovie movie)
        {
            // Remembers the creating thread so ThreadValid can compare later callers against it.
            callingThreadId = Thread.CurrentThread.ManagedThreadId;
            fbMovie = movie;
            movieWidth = fbMovie.Width;
            movieHeight = fbMovie.Height;
            movieFrames = fbMovie.Frames;
            movieFramesPerSecond = fbMovie.FramesPerSec;
        }

        #endregion

        /// <summary>
        /// Writes lines like "--&gt; FlashbackMovie:Close called". A null name is logged as an
        /// empty string.
        /// </summary>
        private static void LogCall(string functionName)
        {
            Loggers.Capture.LogInformation("--> FlashbackMovie:{FunctionName} called", functionName ?? string.Empty);
        }

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the executing thread is the same thread that
        /// created this movie.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this thread is the same as the one that created the movie;
        /// otherwise, <c>false</c>.
        /// </value>
        private bool ThreadValid
        {
            get { return Thread.CurrentThread.ManagedThreadId == callingThreadId; }
        }

        /// <summary>
        /// Gets a value indicating whether the movie is valid. I.e. it has been opened correctly.
        /// </summary>
        /// <value><c>true</c> if movie is valid; otherwise, <c>false</c>.</value>
        private bool MovieIsValid
        {
            get { return fbMovie != null; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Exports the movie into a flv file.
        /// </summary>
        /// <param name="filename">Name of the file.</param>
        /// <returns><c>true</c> if successful</returns>
        internal bool ExportToFLV(string filename, FBExportToFLVParams exportParams, int startFrame, int endFrame)
        {
            // ExportFramesToFlv sometimes fails when frames are being
            // played.
            bool result = true;
            // The time is logged whether the export succeeds or not.
            DateTime now = DateTime.Now;
            try
            {
                // Any exception from the engine is reported as false, so callers only ever get a
                // result flag.
                result = fbMovie.ExportFramesToFLV(filename, exportParams, startFrame, endFrame);
            }
            catch (Exception)
            {
                result = false;
            }
            TimeSpan span = DateTime.Now - now;
            // For example, an export that takes 3.456 seconds is logged as "ExportToFLV = 3.46
            // seconds called".
            LogCall($"ExportToFLV = {span.TotalSeconds:0.00} seconds");
            return result;
        }

        internal void AssignDefaultFLVParams(FBExportToFLVParams exportParams)
        {
            LogCall("AssignDefaultSwfParams");

            // Fills the caller's exportParams object in place.
            fbMovie.GetDefaultFLVParams(exportParams);
        }

        internal void DeleteFrames(int start, int count)
        {
            LogCall("DeleteFrames");
            fbMovie.DeleteFramesAndSound(start, count);
            // Saves straight after the delete, so the removal of frames and sound is written to
            // the file at once.
            fbMovie.Save();
        }

        internal void Save()
        {
            fbMovie.Save();
        }

        internal void SaveAs(string path)
        {
            LogCall("SaveAs");
            fbMovie.SaveAs(path);
        }

        internal void SetCursorHighlightProps(FBCursorHighlightProps highlight)
        {
            LogCall("SetCursorHighlightProps");
            fbMovie.SetCursorHighlightProps(highlight);
        }

        internal void GetCursorHighlightProps(FBCursorHighlightProps highlight)
        {
            LogCall("GetCursorHighlightProps");
            // Fills the passed highlight object from the movie.
            fbMovie.GetCursorHighlightProps(highlight);
        }

        internal int Width
        {
            get { return movieWidth; }
        }

        internal int Height
        {
            get { return movieHeight; }
        }

        internal int Frames
        {
            get { return movieFrames; }
        }

        internal int FramesPerSecond
        {
            get { return movieFramesPerSecond; }
        }

        internal void Close()
        {
            LogCall("Close");

            // Sets closed only when there is an engine movie to close.
            if (fbMovie != null)
            {
                fbMovie.Close();
                closed = true;
            }
        }
        #endregion

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
        }

        ~FlashbackMovie()
        {
            Dispose(false);
        }
        #endregion
    }

    /// <summary>
    /// Helper that restores the floating point control word after calls into the native engine.
    /// </summary>
    internal static class FloatingPointUnit
    {
        private const int _MCW_EM = 0x0008001F;

        [System.Runtime.InteropServices.DllImport("msvcrt.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern uint _controlfp(uint newBits, uint maskBits);

        /// <summary>
        /// Resets the floating point control word so that all floating point exceptions are masked.
        /// </summary>
        public static void Reset()
        {
            // The same value is passed as the new bits and as the mask, so every bit under the
            // exception mask is set.
            _controlfp(_MCW_EM, _MCW_EM);
        }
    }
}
