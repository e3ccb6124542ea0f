namespace Zaldaren.Audio.Design
{
    using Dalretro.Audio;
    using Zaldaren.ComponentModel;
    using Zaldaren.Audio.Design.Dialogs;
    using Zaldaren.Audio.DataModel.Design;
    using Zaldaren.Audio.Properties;
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// The WorkingFile class represents a WAV audio file that is to be edited. 
    /// Different audio editing operations (e.g. copy, paste, cut ...) can be performed by this class. 
    /// Also this class takes care of undo, redo, drawing to an lay and setting and receiving
    /// properties for an out-of the-box working wav audio file.
    /// </summary>
    public sealed class WorkingFile : IDisposable, INotifyProgress
    {
        private AudioCompressionManager audioCompressionManager = null; 
        private readonly ArrayList tempfiles = new ArrayList();
        private int BUFF_SIZE = 8192;
        private bool disposed = false;
        private long copiedfiledatacount = 0;
        // Nov 8, 2017
        private string copieddbsfilename = string.Empty;
        public SourceFiles sourcefiles = new SourceFiles();
        private AudioPasteInfo pasteinfo = null;
        private AudioPeaks peaks = null;
        private DataBlock currentblock = null;
        private DataBlock rootblock = null;
        private int samplesperpixel = 1;
        private float fromsec = 0.0F;
        private float tosec = 0.0F;
        private long position = 0;
        // Dec 18, 2017
        internal static readonly object wavelocker = new object();
        // May 19, 2022        
        object syncroot = new object();
        private bool endvisible = true;
        private float showAllZoom;

        // Jun 16, 2024
        System.Drawing.Drawing2D.GraphicsPath selectionPath;
        private System.Drawing.Drawing2D.GraphicsPath savedpath;
        private Rectangle pathrect = Rectangle.Empty;
        private int savedscrollpos = 0;
        private int saveddrawwidth = 0;
        private float savedzoom;

        private bool cancelGetPath = false;

        private int displaywidth;
        private long samplestoget;

        /// <summary>
        /// View only
        /// </summary>
        public short[] viewdata = new short[1];

        // Cosntructor
        public WorkingFile()
        {
            this.audioCompressionManager = new AudioCompressionManager();
        }

        #region IDisposable Members

        /// <summary>perform all cleanup operations</summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Remove object from finalizer queue since cleanup already performed
            GC.SuppressFinalize(this);
        }

        /// <summary>destructor</summary>
        ~WorkingFile()
        {
            this.Dispose(false);
        }

        /// <summary>perform all cleanup operations for this instance</summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose managed, should be called normally
                    // Free all allocated buffers and datablocks
                    this.FreeDataBlocks();

                    if (this.sourcefiles != null)
                    {
                        this.sourcefiles.Dispose();
                        this.sourcefiles = null;
                    }
                    this.DeleteTempFiles();
                    // Nov 23, 2016
                    if (this.audioCompressionManager != null)
                    {
                        this.audioCompressionManager.Dispose();
                        this.audioCompressionManager = null;
                    }
                    if (savedpath != null)
                    {
                        savedpath.Dispose();
                        savedpath = null;
                    }
                    if (this.selectionPath != null)
                    {
                        this.selectionPath.Dispose();
                        this.selectionPath = null;
                    }
                }
                // Dispose unmanaged, should normally be removed from here and handled in a safehandlefinalizer     
            }
            this.disposed = true;
        }

        #endregion

        private void FreeDataBlocks()
        {
            // Free all allocated buffers and datablocks
            if (this.rootblock != null)
            {
                DataBlock temp;
                for (temp = this.rootblock.Next; (temp != null); temp = temp.Next)
                {
                }
                this.rootblock = null;
            }
        }

        /// <summary>
        /// Exclude a temp file name. This is needed when another working file take over the file.
        /// </summary>
        /// <param name="filename">File name to exclude</param>
        public void ExcludeTempFile(string filename)
        {
            this.tempfiles.Remove(filename);
        }

        private void DeleteTempFiles()
        {
            foreach (string tempfile in this.tempfiles)
                Zaldaren.IO.FileHelper.TryDelete(tempfile);
        }

        /// <summary>
        /// Adds a filename to the list of temp files. These are files that will be
        /// deleted once when the WorkingFile is closed.
        /// </summary>
        /// <param name="filename">full path to be deleted</param>
        public void AddTempFile(string filename)
        {
            this.tempfiles.Add(filename);
        }

        private SourceFile GetSourceFileFromFileName(string filename)
        {
            SourceFile sourcefile = this.sourcefiles.Find(filename);

            if (sourcefile != null)
                return sourcefile;

            return null;
        }

        // Undo/redo a save operation
        // Returns true of all is well, false if not
        /// <summary>
        /// Loads a set of DataBlock objects from an UndoRedoItemCollection
        /// to this WorkingFile.
        /// </summary>
        /// <param name="collection">An UndoRedoItemCollection with DataBlock items.</param>
        /// <returns>
        /// true if all is well, false otherwise.
        /// </returns>
        public bool UndoRedo(UndoRedoItemCollection collection)
        {
            if (collection == null)
                return false;

            // Free all allocated buffers and datablocks
            this.FreeDataBlocks();

            this.rootblock = null;
            // An empty source file name marks a silence block in the saved undo state.
            if (collection.Items[0].sourcefilename.Length == 0)
            {
                // Silence datablock
                SourceFile source = new SourceFile(string.Empty);
                // A silent first item has no source file, so a silent source is built with the
                // same length as the saved range.
                int samples = (int)(collection.Items[0].end - collection.Items[0].start);
                // SetSilentData takes a byte count, so a 16-bit range needs two bytes per sample.
                int values = (this.BitsPerSample == 16) ? (samples * 2) : samples;
                source.SetSilentData((uint)values, this.BitsPerSample, this.SamplesPerSecond);
                this.rootblock = new DataBlock(source, collection.Items[0].start, collection.Items[0].end);
            }
            else
                this.rootblock = new DataBlock(this.GetSourceFileFromFileName(collection.Items[0].sourcefilename), collection.Items[0].start, collection.Items[0].end);
            this.rootblock.NormalizeNeg = collection.Items[0].normalizeneg;
            this.rootblock.NormalizePos = collection.Items[0].normalizepos;
            this.rootblock.Gain = collection.Items[0].gain;

            DataBlock newdb = null;
            DataBlock lastdb = this.rootblock;

            // Items after the first are linked in order, which rebuilds the Previous and Next
            // pointers of the chain.
            for (int i = 1; i < collection.Items.Length; i++)
            {
                // These items are looked up by file name in the current source list, so any file
                // they name must still be registered.
                newdb = new DataBlock(this.GetSourceFileFromFileName(collection.Items[i].sourcefilename),
                                        collection.Items[i].start,
                                        collection.Items[i].end)
                {
                    NormalizeNeg = collection.Items[i].normalizeneg,
                    NormalizePos = collection.Items[i].normalizepos,
                    Gain = collection.Items[i].gain,
                    Previous = lastdb
                };
                if (lastdb != null)
                    lastdb.Next = newdb;
                lastdb = newdb;
            }
            return true;
        }

        /// <summary>
        /// Reset internal pointers for all the SourceFiles
        /// to 0 and set current block to the root block.
        /// </summary>
        public void ResetSourceFiles()
        {
            this.position = 0;
            foreach (SourceFile file in this.sourcefiles)
            {
                if (file != null)
                    file.SeekFromDataStart(0);
            }
            this.currentblock = this.rootblock;
        }

        /// <summary>
        /// Converts a string to an array of bytes.
        /// </summary>
        /// <param name="stringtoconvert">string to convert</param>
        /// <returns></returns>
        public static byte[] ConvertStringToByteArray(string stringtoconvert)
        {
            return System.Text.Encoding.ASCII.GetBytes(stringtoconvert);
        }

        /// <summary>
        /// Saves the content of the DataBlocks in this working file to a file.
        /// </summary>
        /// <param name="filename">Filename to write to</param>
        public bool SaveToFile(string filename)
        {
            return this.SaveToFile(filename, 100, true);
        }

        /// <summary>
        /// Saves the content of the DataBlocks in this working file to a file.
        /// </summary>
        /// <param name="filename">Filename to write to</param>
        /// <param name="includeheader">true if not only raw wav</param>
        /// <returns></returns>
        public bool SaveToFile(string filename, bool includeheader)
        {
            return this.SaveToFile(filename, 100, includeheader);
        }

        /// <summary>
        /// Saves the content of the DataBlocks in this working file to a file.
        /// </summary>
        /// <param name="filename">Filename to write to</param>
        /// <param name="max">Number of progress steps for the progress dialog.</param>
        /// <returns></returns>
        public bool SaveToFile(string filename, int max)
        {
            return this.SaveToFile(filename, max, true);
        }

        /// <summary>
        /// Saves the content of the DataBlocks in this working file to a file.
        /// </summary>
        /// <param name="filename">Filename to write to</param>
        /// <param name="max">Number of progress steps for the progress dialog.</param>
        /// <param name="includeheader">true if not only raw wav</param>
        /// <returns></returns>
        public bool SaveToFile(string filename, int max, bool includeheader)
        {
            lock (this.syncroot)
            {

                // An empty chain saves nothing and returns false before any progress dialog is
                // shown.
                if (this.SamplesCount <= 0)
                    return false;

                this.NotifyProgress(this, ProgressOperation.Show, max, 0, Resources.StatusSaving, ProgressSpecified.UpperBound | ProgressSpecified.Current | ProgressSpecified.Message);

                // The target is deleted first, so that OpenOrCreate never leaves stale trailing
                // bytes from an older, longer file.
                if (!Zaldaren.IO.FileHelper.TryDelete(filename))
                    return false;

                using (FileStream filestream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    using (BinaryWriter binarywriter = new BinaryWriter(filestream))
                    {
                        if (includeheader)
                        {
                            AudioProperties waveprops = new AudioProperties
                            {
                                DataSize = this.DataSize,
                                SamplesPerSecond = this.SamplesPerSecond,
                                Bits = this.BitsPerSample
                            };
                            this.InternalWriteWaveHeader(binarywriter, waveprops);
                        }
                        this.SaveData(binarywriter, max);
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the .wav file header.
        /// </summary>
        /// <param name="binarywriter">BinaryWriter to the stream to write to</param>
        /// <param name="waveprops">Wave properties</param>
        public static void WriteWaveHeader(BinaryWriter binarywriter, IAudioProperties waveprops)
        {
            // A temporary instance is used so that the static method can call the instance header
            // writer; it is disposed even if the write throws.
            WorkingFile af = new WorkingFile();
            try
            {
                af.InternalWriteWaveHeader(binarywriter, waveprops);
            }
            finally
            {
                af.Dispose();
            }
        }

        /// <summary>
        /// Writes the .wav file header.
        /// </summary>
        /// <param name="binarywriter">BinaryWriter to the stream to write to</param>
        /// <param name="waveprops">Wave properties</param>
        public void InternalWriteWaveHeader(BinaryWriter binarywriter, IAudioProperties waveprops)
        {
            // Canonical RIFF/WAVE header with a 16-byte PCM fmt chunk; the fields below must be
            // written in exactly this order.
            binarywriter.Write(ConvertStringToByteArray("RIFF"));
            binarywriter.Write(waveprops.DataSize + 36);
            binarywriter.Write(ConvertStringToByteArray("WAVE"));
            binarywriter.Write(ConvertStringToByteArray("fmt "));

            // Size of the fmt chunk: 16 for plain PCM.
            UInt32 hexval16 = 16;
            binarywriter.Write(hexval16);
            // This value is written twice, once as the audio format (1 means PCM) and once as the
            // channel count, so headers from here always say mono.
            Int16 hexval = 1;
            binarywriter.Write(hexval);
            binarywriter.Write(hexval);
            binarywriter.Write(waveprops.SamplesPerSecond);
            // Byte rate for mono: equal to the sample rate for 8-bit, twice the sample rate for
            // 16-bit. Example: 44100 Hz at 16 bits gives 88200 bytes per second.
            if (waveprops.Bits == 8)
                binarywriter.Write(waveprops.SamplesPerSecond);
            else
                binarywriter.Write(waveprops.SamplesPerSecond * 2);
            // Block align is channels times bits divided by 8. Example: 1 channel at 16 bits gives
            // 2.
            binarywriter.Write((ushort)((waveprops.Channels * waveprops.Bits) / 8));
            binarywriter.Write(waveprops.Bits);
            binarywriter.Write(ConvertStringToByteArray("data"));
            // The data chunk length must match the number of bytes SaveData writes after the
            // header.
            binarywriter.Write(waveprops.DataSize);
        }

        /// <summary>
        /// Reeset the temp file name for the copied file.
        /// </summary>
        public void ResetCopiedDataFile()
        {
            this.copieddbsfilename = string.Empty;
            this.copiedfiledatacount = 0;
        }

        // May 12, 2022
        public long CopiedFileDataCount
        {
            get
            {
                return copiedfiledatacount;
            }
        }

        /// <summary>
        /// Save a range of samples to a file (it can then be paste
        /// to this working file).
        /// </summary>
        /// <param name="fromsample">Start sample</param>
        /// <param name="samplescount">End sample</param>
        public void SaveCopiedDataToFile(long fromsample, long samplescount)
        {
            // The copied range goes to a fresh temp file that is deleted on dispose; Paste falls
            // back to this file when no blocks are passed in.
            this.copieddbsfilename = AudioConversion.GetTempFile("CopiedData", AudioDefaultsSettings.FileExtentionWav);
            this.tempfiles.Add(this.copieddbsfilename);
            this.SaveBlockAsFile(this.copieddbsfilename, fromsample, samplescount, Resources.StatusSaving);
        }

        /// <summary>
        /// Saves a number of wav samples to a file.
        /// </summary>
        /// <param name="filename">File name of the file to save to</param>
        /// <param name="fromsample">Sample to start from</param>
        /// <param name="samplescount">Wnd sample</param>
        /// <param name="infotext">Info text to be shown in the progress dialog</param>
        /// <returns></returns>
        public bool SaveBlockAsFile(string filename, long fromsample, long samplescount, string infotext)
        {
            return this.SaveBlockAsFile(filename, fromsample, samplescount, infotext, false);
        }

        /// <summary>
        /// Saves a number of wav samples to a file.
        /// </summary>
        /// <param name="filename">File name of the file to save to</param>
        /// <param name="fromsample">Sample to start from</param>
        /// <param name="samplescount">End sample</param>
        /// <param name="infotext">Info text to be shown in the progress dialog</param>
        /// <param name="stepifnodata">Step the progress bar if no data</param>
        /// <returns></returns>
        public bool SaveBlockAsFile(string filename, long fromsample, long samplescount, string infotext, bool stepifnodata)
        {
            return this.SaveBlockAsFile(filename, fromsample, samplescount, infotext, stepifnodata, 100);
        }

        /// <summary>
        /// Saves a number of wav samples to a file.
        /// </summary>
        /// <param name="filename">File name of the file to save to</param>
        /// <param name="fromsample">Sample to start from</param>
        /// <param name="samplescount">Wnd sample</param>
        /// <param name="infotext">Info text to be shown in the progress dialog</param>
        /// <param name="stepifnodata">Step the progress bar if no data</param>
        /// <param name="max">Progress max steps</param>
        /// <returns>true if ok</returns>
        public bool SaveBlockAsFile(string filename, long fromsample, long samplescount, string infotext, bool stepifnodata, int max)
        {
            if (!Zaldaren.IO.FileHelper.TryDelete(filename))
                return false;

            return this.SaveBlock(filename, fromsample, samplescount, infotext, stepifnodata, max, null);
        }

        private bool SaveBlock(string filename, long fromsample, long samplescount, string infotext, bool stepifnodata, int max,AudioProgress.FileStateInfo fileStateInfo = null)
        {
            bool success = false;
            FileStream filestream = null;
            try
            {
                filestream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                BinaryWriter binarywriter = new BinaryWriter(filestream);

                IAudioProperties waveprops = AudioProperties.Create();

                // Sample counts are turned into bytes for the header: 16-bit samples take two
                // bytes each.
                waveprops.DataSize = (this.BitsPerSample == 16) ? (uint)samplescount * 2 : (uint)samplescount;
                waveprops.SamplesPerSecond = this.SamplesPerSecond;
                waveprops.Bits = this.BitsPerSample;

                this.InternalWriteWaveHeader(binarywriter, waveprops);

                success = this.SaveData(binarywriter, fromsample, samplescount, infotext, max, fileStateInfo);

                if ((success == false) && stepifnodata)
                    this.NotifyProgress(this, ProgressOperation.Progress, 0, 100, infotext, ProgressSpecified.None);

                binarywriter.Close();
                binarywriter = null;
            }
            finally
            {
                if (filestream != null)
                    filestream.Close();
            }
            // Success also needs the file to still exist once the stream is closed.
            return success && File.Exists(filename);
        }

        internal bool SaveBlockAsFile(string wavfilename, long fromsample, long samplescount, AudioProgress.FileStateInfo fileStateInfo)
        {
            return this.SaveBlock(wavfilename, fromsample, samplescount, "", false, 100 , fileStateInfo);
        }

        private DataBlock GetDB(long samplenumber)
        {
            // Samplenumbers are always sent as 8-bit
            // even if audio stream is 16 bits/sample.
            if (samplenumber >= this.SamplesCount)
                return this.LastBlock;

            // Sample zero always starts in the root block; the loop below would not match it,
            // because it needs the sample to be strictly greater than the block's start.
            if (samplenumber == 0)
                return this.rootblock;

            DataBlock temp = this.rootblock;
            long fromsample = 0;
            do
            {
                // Both conditions must hold for a block to be returned directly; a sample exactly
                // on a block boundary is handled by the next branch instead.
                if ((samplenumber < (fromsample + temp.SamplesCount)) && (samplenumber > fromsample))
                {
                    return temp;
                }
                else if (samplenumber == (fromsample + temp.SamplesCount))
                {
                    return temp.Next;
                }
                fromsample += temp.SamplesCount;
                temp = temp.Next;

            } while (temp != null);

            return null;
        }

        /// <summary>
        /// Returns true if there is audio data (as opposed to "silence") in the given interval.
        /// </summary>
        /// <param name="fromsample"></param>
        /// <param name="tosample"></param>
        /// <returns></returns>
        public bool HasData(long fromsample, long tosample)
        {
            if (!this.Valid)
                return false;

            long bufferpos = 0;
            long readsize = BUFF_SIZE;

            long totalsamples = tosample - fromsample;

            DataBlock temp = this.GetDB(fromsample);

            // Null means that audio is finished and not that there were no audio data!
            if (temp == null)
                return false;

            // Bounds are counted in samples, but the reads below are counted in bytes, so for
            // 16-bit audio the limit is doubled. Example: 1000 samples becomes 2000 bytes.
            totalsamples = (temp.SourceFile.AudioProperties.Bits == 16) ? (totalsamples * 2) : totalsamples;

            // Every source file is rewound first, so the seek below starts from a known position
            // even when several blocks share one source file.
            this.ResetSourceFiles();

            if (temp != null)
            {
                // RelativeTo turns the timeline sample into a sample index inside this block's
                // source file; reading starts there, not at the start of the block.
                temp.SourceFile.CurrentSample = temp.RelativeTo(fromsample);

                long pos = temp.SourceFile.Position;
                byte[] rdata = new byte[0];

                while (temp != null)
                {
                    // The block end is a sample index, while Position is in bytes, so 16-bit ends
                    // are doubled before the two are compared.
                    long end = (temp.SourceFile.AudioProperties.Bits == 16) ? (temp.SourceFileSampleEnd * 2) : (temp.SourceFileSampleEnd);
                    while (pos < end && bufferpos <= totalsamples)
                    {
                        // Calculate how much audio data there is to read...

                        if (temp.SourceFile.Position + BUFF_SIZE > end)
                            readsize = end - temp.SourceFile.Position;
                        else
                            readsize = BUFF_SIZE;

                        // A read is also capped by the total requested, so the last read stops
                        // exactly at the requested length.
                        if ((bufferpos + readsize) > totalsamples)
                            readsize = totalsamples - bufferpos;

                        if (readsize > 0)
                            rdata = temp.SourceFile.Read((int)readsize);
                        else
                            rdata = new byte[0];

                        if ((rdata != null) && (rdata.Length > 0))
                        {
                            // Sort the array with the sorted values last
                            Array.Sort(rdata);

                            // Since a silent recording does not always toggle between 127 and 128 (i.e. 0 for 16 bits),
                            // I use a short memory here. Could also use a long memory or look for frequencies ...

                            if (rdata[rdata.Length - 1] != 0)
                                return true;
                        }

                        bufferpos += rdata.Length;
                        pos += rdata.Length;

                        // Stops at the exact total so that nothing is read from the next block
                        // once the requested range is covered.
                        if (bufferpos == totalsamples)
                            break;
                    }
                    if (bufferpos >= totalsamples)
                        break;
                    temp = temp.Next;
                    if (temp != null)
                    {
                        // Each following block starts at its own source start, not at the sample
                        // that was asked for; only the first block uses the relative offset.
                        temp.SourceFile.CurrentSample = temp.SourceFileSampleStart;
                        pos = temp.SourceFile.Position;
                    }
                }
            }
            // Reaching the end of the range or of the chain without a non-zero byte means the
            // whole range is treated as silence.
            return false;
        }

        /// <summary>
        /// Writes only the sample bytes of a range, with gain and normalization applied. The header
        /// was written before this call and its data size must match what is written here. Returns
        /// true only if some non-zero 16-bit data was seen; 8-bit data never sets the result.
        /// </summary>
        private bool SaveData(BinaryWriter binarywriter, long fromsample, long samplescount, string infotext, int max, AudioProgress.FileStateInfo fileStateInfo = null)
        {
            // The part of the header that decides how much data to read is already
            // in place. This is only about reading it block by block...

            if (fileStateInfo == null)
            {
                this.NotifyProgress(this, ProgressOperation.Show, 100, 0, infotext, ProgressSpecified.Message);
                if (max > 100)
                    this.NotifyProgress(this, ProgressOperation.Show, max, 0, infotext, ProgressSpecified.UpperBound);
            }
            else
            {
                fileStateInfo.SetCurrentProgressPositionPercentage(0);
            }

            int overallpercentage = 0;

            
            // The buffer size is set again on every call, because a previous large save may have
            // left it at the larger value.
            this.BUFF_SIZE = 8192;
            long readsize = BUFF_SIZE;

            long totalbytes = samplescount;

            bool result = false;

            DataBlock temp = this.GetDB(fromsample);
            
            // Null means that audio is finished and not that there were no audio data!
            if (temp == null)
                return false;

            totalbytes = (temp.SourceFile.AudioProperties.Bits == 16) ? (totalbytes * 2) : totalbytes;

            // Totals of five million bytes or more read in 44100-byte chunks, which gives fewer
            // read and progress calls. Example: 3,000,000 16-bit samples is 6,000,000 bytes, so
            // the larger buffer is used.
            if (totalbytes >= 5000000)
            {
                this.BUFF_SIZE = 44100;
                readsize = BUFF_SIZE;
            }
            
            this.ResetSourceFiles();

            if (temp != null)
            {
                temp.SourceFile.CurrentSample = temp.RelativeTo(fromsample);

                long pos = temp.SourceFile.Position;
                byte[] rdata = new byte[0];
                int newpercent = 0;

                while (temp != null)
                {
                    long end = (temp.SourceFile.AudioProperties.Bits == 16) ? (temp.SourceFileSampleEnd * 2) : (temp.SourceFileSampleEnd);
                    // The loop variable named overallpercentage holds a running byte count, not a
                    // percentage; the percentage is worked out from it below.
                    while (pos < end && overallpercentage <= totalbytes)
                    {
                        // Calculate how much audio data there is to read...

                        if (temp.SourceFile.Position + BUFF_SIZE > end)
                            readsize = end - temp.SourceFile.Position;
                        else
                            readsize = BUFF_SIZE;

                        if ((overallpercentage + readsize) > totalbytes)
                            readsize = totalbytes - overallpercentage;

                        if (readsize > 0)
                            rdata = temp.SourceFile.Read((int)readsize);
                        else
                            rdata = new byte[0];

                        if ((rdata != null) && (rdata.Length > 0))
                        {

                            if (temp.SourceFile.AudioProperties.Bits == 16)
                            {
                                // Do this to find out if there is any audio at all...

                                if (result == false)
                                {
                                    // The silence check sorts a copy, because the original chunk
                                    // order must still be written to the output.
                                    byte[] ssamples = new byte[rdata.Length];
                                    Array.Copy(rdata, ssamples, rdata.Length);

                                    // Sort the array with the sorted values last
                                    Array.Sort(ssamples);

                                    // Since a silent recording does not always toggle between 127 and 128 (i.e. 0 for 16 bits),
                                    // I use a short memory here. Could also use a long memory or look for frequencies ...

                                    if (ssamples[ssamples.Length - 1] != 0)
                                        result = true;
                                }

                                if ((temp.NormalizeNeg == short.MinValue) && (temp.NormalizeNeg == 0) && (temp.Gain == 1))
                                    binarywriter.Write(rdata);
                                else
                                    binarywriter.Write(temp.Normalized16BitValue(rdata));
                            }
                            else if (temp.SourceFile.AudioProperties.Bits == 8)
                            {
                                // 8-bit data is written unchanged only when both normalization
                                // bounds are 127 and the gain is 1; in every other case it goes
                                // through Normalized8BitValue.
                                if ((temp.NormalizeNeg == 127) && (temp.NormalizePos == 127) && (temp.Gain == 1))
                                    binarywriter.Write(rdata);
                                else
                                    binarywriter.Write(temp.Normalized8BitValue(rdata));
                            }
                        }

                        overallpercentage += rdata.Length;
                        pos += rdata.Length;
                        
                        // Percent done, from bytes written. Example: 4096 of 8192 bytes gives 50.
                        newpercent = (int)(((float)overallpercentage / (float)totalbytes) * 100F);

                        if (fileStateInfo == null)
                        {
                            this.NotifyProgress(this, ProgressOperation.Progress, 0, newpercent, infotext, ProgressSpecified.Current);
                        }
                        else
                        {
                            fileStateInfo.SetCurrentProgressPositionPercentage(newpercent);
                        }

                        if (overallpercentage == totalbytes)
                            break;


                    }
                    if (overallpercentage >= totalbytes)
                        break;
                    temp = temp.Next;
                    if (temp != null)
                    {
                        // Rewinding all sources before the next block keeps a shared source file
                        // from carrying a stale position into its next range.
                        this.ResetSourceFiles();

                        temp.SourceFile.CurrentSample = temp.SourceFileSampleStart;
                        pos = temp.SourceFile.Position;
                    }
                }
            }
            if (fileStateInfo == null)
            {
                // A final Operation notification tells the dialog that this save step is finished.
                this.NotifyProgress(this, ProgressOperation.Progress, 0, 0, infotext, ProgressSpecified.None);
            }
            else
            {
                fileStateInfo.SetCurrentProgressPositionPercentage(100);
            }
            return result;
        }

        /// <summary>
        /// Writes the whole chain in order, starting from the root. The header written before this
        /// call uses DataSize, so the number of bytes written here must agree with it.
        /// </summary>
        private void SaveData(BinaryWriter binarywriter, int max)
        {
            long totalbytes = DataSize;
            long overallpercentage = 0;
            long readsize = BUFF_SIZE;
            long endsize = 0;

            this.NotifyProgress(this, ProgressOperation.Show, max, 0, string.Empty, ProgressSpecified.UpperBound);

            DataBlock temp = this.rootblock;

            this.ResetSourceFiles();

            // The root block may begin part-way into its source file, so the read position is
            // moved to that start.
            if (temp.SourceFileSampleStart != 0)
                temp.SourceFile.CurrentSample = temp.SourceFileSampleStart;

            byte[] rdata = new byte[0];

            long pos = 0;
            int newpercent = 0;

            while (temp != null)
            {
                endsize = temp.SourceFileSampleEnd;
                endsize = (temp.Bitrate == 16) ? (endsize * 2) : endsize;

                // For the first block pos starts at 0, which is a byte count measured from the
                // file's data start. For later blocks it is taken from the file's position, so it
                // follows the same byte scale as endsize.
                while (pos < endsize && overallpercentage <= totalbytes)
                {
                    // Calculate how much audio data there is to read...

                    if (temp.SourceFile.Position + BUFF_SIZE > endsize)
                        readsize = (int)endsize - (int)temp.SourceFile.Position;
                    else
                        readsize = BUFF_SIZE;

                    if ((pos + readsize) > endsize)
                        readsize = endsize - pos;

                    if (readsize > 0)
                        rdata = temp.SourceFile.Read((int)readsize);
                    else
                    {
                        // Leaving the loop when there is nothing left to read keeps a zero-length
                        // read from spinning forever on a block that is already done.
                        rdata = null;
                        break;
                    }

                    if ((rdata != null) && (rdata.Length > 0))
                    {
                        if (temp.SourceFile.AudioProperties.Bits == 16)
                        {
                            if ((temp.NormalizeNeg == short.MinValue) && (temp.NormalizeNeg == 0) && (temp.Gain == 1))
                                binarywriter.Write(rdata);
                            else
                                binarywriter.Write(temp.Normalized16BitValue(rdata));
                        }
                        else if (temp.SourceFile.AudioProperties.Bits == 8)
                        {
                            if ((temp.NormalizeNeg == 127) && (temp.NormalizePos == 127) && (temp.Gain == 1))
                                binarywriter.Write(rdata);
                            else
                                binarywriter.Write(temp.Normalized8BitValue(rdata));
                        }
                    }

                    if (rdata != null)
                    {
                        overallpercentage += rdata.Length;
                        pos += rdata.Length;
                    }

                    // Integer percent. Example: 3000 of 12000 bytes gives 25.
                    newpercent = (int)((overallpercentage * 100) / totalbytes);

                    this.NotifyProgress(this, ProgressOperation.Show, 0, newpercent, string.Empty, ProgressSpecified.Current);
                }
                if (overallpercentage >= totalbytes)
                    break;
                temp = temp.Next;
                if (temp != null)
                {
                    this.ResetSourceFiles();

                    temp.SourceFile.CurrentSample = temp.SourceFileSampleStart;
                    pos = temp.SourceFile.Position;
                }
            }
        }

        /// <summary>
        /// Inserts a complete file into the content of this
        /// working file at the given start sample.
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <param name="insertpos">Sample to start inserting at.</param>
        /// <param name="samplesadded">Returns the number of samples added this way due to the conversion
        /// from MP3.</param>
        public bool InsertFile(string filename, long insertpos, ref long samplesadded)
        {
            return this.InsertFile(filename, insertpos, ref samplesadded, true);
        }

        /// <summary>
        /// Inserts a complete file into the content of this
        /// working file at the given start sample.
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <param name="insertpos">Sample to start inserting at.</param>
        /// <param name="samplesadded">Returns the number of samples added this way due to the conversion
        /// from MP3.</param>
        /// <param name="closeprogresswhendone">Close the progress window</param>
        public bool InsertFile(string filename, long insertpos, ref long samplesadded, bool closeprogresswhendone)
        {
            samplesadded = 0;

            string newfilename = filename;
            // CheckFile() will convert an mp3 to wav.
            if (!this.CheckFile(ref newfilename, closeprogresswhendone))
                return false;

            // A converted file is a temp copy, so it is deleted on dispose.
            if (string.Compare(newfilename, filename, StringComparison.OrdinalIgnoreCase) != 0)
                this.AddTempFile(newfilename);
            filename = newfilename;
            return InsertFileDirect(filename, insertpos, ref samplesadded);
        }

        /// <summary>
        /// Inserts a complete file into the content of this
        /// working file at the given start sample.
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <param name="insertpos">Sample to start inserting at.</param>
        /// <param name="samplesadded">Returns the number of samples added this way</param>
        public bool InsertFileDirect(string filename, long insertpos, ref long samplesadded)
        {
            samplesadded = 0;

            SourceFile source = this.sourcefiles.Add(filename);
            if (source == null)
            {
                Zaldaren.Windows.Forms.MessageBoxEx.ShowError(string.Format(Properties.Resources.MessageIsNotAValidAudioFile, filename));
                return false;
            }
            DataBlock[] datablock = new DataBlock[1];
            datablock[0] = new DataBlock(source, 0, source.AudioProperties.SampleCount);
            this.Paste(insertpos, datablock);
            // Feb 26, 2017
            samplesadded = source.AudioProperties.SampleCount;

            return true;
        }

        /// <summary>
        /// Replaces a consecutive section of audio samples in this working file with the content of a new file.
        /// </summary>
        /// <param name="startSample">Cut at this sample</param>
        /// <param name="endSample">End cutting at this sample</param>
        /// <param name="filename">With the samples of this filename</param>
        public long ReplaceAudio(long startSample, long endSample, string filename)
        {
            SourceFile source = new SourceFile(filename);
            this.sourcefiles.Add(source);
            DataBlock[] datablock = new DataBlock[1];

            if (filename.Length == 0)
            {
                // Silence datablock
                uint samples = (this.BitsPerSample == 16) ? this.SamplesPerSecond * 2 : this.SamplesPerSecond;
                source.SetSilentData(samples, (ushort)this.BitsPerSample, this.SamplesPerSecond);

            }

            datablock[0] = new DataBlock(source, 0, source.AudioProperties.SampleCount);
            long origsamples = endSample - startSample;
            this.Cut(startSample, endSample);
            this.Paste(startSample, datablock, false);
            // The net change in samples: the new length minus the length that was cut.
            return source.AudioProperties.SampleCount - origsamples;
        }

        /// <summary>
        /// Replaces the audio samples of a slide in this working file with the content of a new file.
        /// </summary>
        /// <param name="slide">The slide whose samples are replaced</param>
        /// <param name="filename">With the samples of this filename</param>
        public long ReplaceSlidesAudio(AudioSlide slide, string filename)
        {
            SourceFile source = new SourceFile(filename);
            this.sourcefiles.Add(source);
            DataBlock[] datablock = new DataBlock[1];

            if (filename.Length == 0)
            {
                // Silence datablock
                uint samples = (this.BitsPerSample == 16) ? this.SamplesPerSecond * 2 : this.SamplesPerSecond;
                source.SetSilentData(samples, (ushort)this.BitsPerSample, this.SamplesPerSecond);

            }

            datablock[0] = new DataBlock(source, 0, source.AudioProperties.SampleCount);
            long origsamples = slide.SamplesCount;
            this.Cut(slide.StartSample, slide.StartSample + slide.SamplesCount);
            this.Paste(slide.StartSample, datablock, false);
            return source.AudioProperties.SampleCount - origsamples;
        }

        /// <summary>
        /// Appends a complete file to the content of this
        /// working file.
        /// </summary>
        /// <param name="filename">Filename</param>
        public bool AppendFile(ref string filename)
        {
            long foobar = 0;
            return this.AppendFile(ref filename, ref foobar, true);
        }

        /// <summary>
        /// Appends a complete file to the content of this
        /// working file.
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <param name="samplesadded">Return the number of samples added. Differs from the original file if conversion was made.</param>
        /// <param name="closeprogresswhendone">Close the progress window when done or not</param>
        public bool AppendFile(ref string filename, ref long samplesadded, bool closeprogresswhendone)
        {
            string newfilename = filename;
            // CheckFile() will convert an mp3 to wav.
            if (!this.CheckFile(ref newfilename, closeprogresswhendone))
                return false;

            filename = newfilename;

            return this.AppendFileDirect(filename, ref samplesadded);
        }

        /// <summary>
        /// Appends a complete file to the content of this working file.
        /// This is a faster version that does not require the progress dialog and the checking of the file format.
        /// </summary>
        /// <param name="filename">Filename</param>
        public bool AppendFileDirect(string filename, ref long samplesadded)
        {
            SourceFile source = this.sourcefiles.Add(filename);
            if (source == null)
                return false;
            samplesadded = source.AudioProperties.SampleCount;
            DataBlock newdb = new DataBlock(source, 0, source.AudioProperties.SampleCount);
            // Appending links after the last block. With no root the new block becomes the
            // root.
            DataBlock lastdb = this.LastBlock;
            newdb.Previous = lastdb;
            if (lastdb != null)
                lastdb.Next = newdb;

            if (this.rootblock == null)
                this.rootblock = newdb;

            return true;
        }


        /// <summary>
        /// Appends a complete file to the content of this working file.
        /// </summary>
        /// <param name="filename">Filename</param>
        public bool AppendSilenceFile(SourceFile sourcefile)
        {
            this.sourcefiles.Add(sourcefile);
            // Data size in bytes, halved to samples for 16-bit audio.
            int remains = (int)sourcefile.AudioProperties.DataSize;
            if (sourcefile.AudioProperties.Bits == 16)
            {
                remains = remains / 2;
            }
            DataBlock newdb = new DataBlock(sourcefile, 0, remains);
            DataBlock lastdb = this.LastBlock;
            newdb.Previous = lastdb;
            if (lastdb != null)
                lastdb.Next = newdb;

            if (this.rootblock == null)
            {
                this.rootblock = newdb;
            }

            return true;
        }

        private bool CheckFile(ref string filename, bool closeprogresswhendone)
        {
            return this.CheckFile(ref filename, closeprogresswhendone, true);
        }

        /// <summary>
        /// Check the file type of the wavfile and create a wav file out of
        /// the Mp3 file if needed..
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <param name="closeprogresswhendone">Close the progress or prepare for next progress</param>
        /// <param name="convertwav">Convert the wav file to raw wav and store in a temporary file</param>
        /// <returns></returns>
        private bool CheckFile(ref string filename, bool closeprogresswhendone, bool convertwav)
        {
            using (AudioConversion conversion = new AudioConversion())
            {
                this.NotifyProgress(this, ProgressOperation.Show, 100, 0, string.Empty, ProgressSpecified.UpperBound | ProgressSpecified.Current);

                try
                {
                    conversion.OnProgressInfoChange += new ProgressInfoChangeDelegate(this.conversion_OnProgressInfoChange);
                    conversion.OnUpdateProgress += new UpdateProgressDelegate(this.conversion_OnUpdateProgress);

                    IAudioProperties waveprops = this.WorkingAudioProperties;

                    bool fileismp3 = WaveFile.IsMp3FileType(filename);
                    bool fileiswav = false;
                    string f = System.IO.Path.GetExtension(filename).ToLowerInvariant();

                    if (f == AudioDefaultsSettings.FileExtentionWav)
                        fileiswav = WaveFile.IsWavFileType(filename);

                    // Filename has wav extension but is not a wavfile...
                    if (!fileiswav && (f == AudioDefaultsSettings.FileExtentionWav))
                    {
                        Zaldaren.Windows.Forms.MessageBoxEx.ShowWarning(string.Format(Resources.MessageIsNotAValidFile, filename));
                        return false;
                    }

                    // Check the file to see if it is a mp3 file. If that is the case then convert the mp3 to
                    // a wavefile so we can read it.
                    if (fileismp3)
                    {
                        if (convertwav)
                        {
                            string newwavtempfile = AudioConversion.GetTempFile(Path.GetFileNameWithoutExtension(filename), AudioDefaultsSettings.FileExtentionWav);
                            if (waveprops == null)
                                waveprops = AudioProperties.Create();

                            if (conversion.InternalMp32Wav(filename, newwavtempfile, waveprops))
                            {
                                if (filename != newwavtempfile)
                                    this.AddTempFile(newwavtempfile);
                                filename = newwavtempfile;
                                return true;
                            }
                            else
                                return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else if (fileiswav)
                    {
                        string convertedWavFile = string.Empty;

                        if (waveprops == null)
                            waveprops = WaveFile.GetAudioPropertes(filename);

                        this.NotifyProgress(this, ProgressOperation.Show, 100, 0, Resources.StatusImportingDotDotDot, ProgressSpecified.UpperBound | ProgressSpecified.Current | ProgressSpecified.Message);

                        if (conversion.InternalToCompatibleWav(filename, ref convertedWavFile, waveprops))
                        {
                            // A temp copy is recorded only when conversion made a new file and
                            // conversion was asked for.
                            if ((filename != convertedWavFile) & convertwav)
                            {
                                this.AddTempFile(convertedWavFile);
                            }
                            else
                            {
                                this.NotifyProgress(this, ProgressOperation.Show, 100, 100, Resources.StatusReadingDotDotDot, ProgressSpecified.UpperBound | ProgressSpecified.Current | ProgressSpecified.Message);
                            }
                            filename = convertedWavFile;
                        }
                        else
                        {
                            ErrorHandling.ShowError(ErrorNumber.ConversionError);
                            return false;
                        }
                    }

                    return true;
                }
                finally
                {
                    // The dialog either closes or is reset to 0 of 100 for the next step.
                    if (closeprogresswhendone)
                        this.NotifyProgress(this, ProgressOperation.Hide, 0, 0, string.Empty, ProgressSpecified.None);
                    else
                        this.NotifyProgress(this, ProgressOperation.Show, 100, 0, string.Empty, ProgressSpecified.UpperBound);
                }
            }
        }

        /// <summary>
        /// Convert wav to an Mp3 file with all the frequencies and bitrates available.
        /// </summary>
        /// <param name="wavefilename">Source file</param>
        /// <param name="mp3filename">Mp3 file</param>
        public bool WavToMp3(string wavefilename, string mp3filename, Frequencies fq, EncodingBitrates br)
        {
            using (AudioConversion conversion = new AudioConversion())
            {
                this.NotifyProgress(this, ProgressOperation.Show, 100, 0, string.Empty, ProgressSpecified.UpperBound | ProgressSpecified.Current);

                try
                {
                    conversion.OnProgressInfoChange += new ProgressInfoChangeDelegate(this.conversion_OnProgressInfoChange);
                    conversion.OnUpdateProgress += new UpdateProgressDelegate(this.conversion_OnUpdateProgress);
                    return conversion.InternalWaveToMp3(wavefilename, mp3filename, null, fq, br);
                }
                finally
                {
                    this.NotifyProgress(this, ProgressOperation.Show, 100, 0, string.Empty, ProgressSpecified.Current);
                }
            }
        }

        private void conversion_OnProgressInfoChange(string value)
        {
            this.NotifyProgress(this, value);
        }

        private void conversion_OnUpdateProgress(int value)
        {
            this.NotifyProgress(this, value);
        }

        // New API:s added Feb 23, 2017
        public IAudioProperties WorkingAudioProperties
        {
            get
            {
                if (this.sourcefiles.Count > 0)
                {
                    if (this.sourcefiles[0] != null)
                        return this.sourcefiles[0].AudioProperties;
                }
                return null;
            }
        }

        /// <summary>
        /// Opens a file and reads properties etc, but does not open it as the
        /// working file to be edited.
        /// Use this method to open for instance mp3 files.
        /// </summary>
        /// <param name="filename">The file to open and read</param>
        /// <returns></returns>
        public bool Open(ref string filename)
        {
            return this.Open(ref filename, false);
        }

        /// <summary>
        /// Opens a file and reads properties etc, but does not open it as the
        /// working file to be edited.
        /// Use this method to open for instance mp3 files.
        /// </summary>
        /// <param name="filename">The file to open and read</param>
        /// <param name="closeprogresswhendone">Close the progress dialog</param>
        /// <returns></returns>
        public bool Open(ref string filename, bool closeprogresswhendone)
        {
            return this.Open(ref filename, closeprogresswhendone, true);
        }

        /// <summary>
        /// Opens a file and reads properties etc, but does not open it as the
        /// working file to be edited.
        /// Use this method to open for instance mp3 files.
        /// </summary>
        /// <param name="filename">The file to open and read</param>
        /// <param name="closeprogresswhendone">Close the progress dialog</param>
        /// <param name="convertwav">Convert the wav file to a raw wav file and store in a temporary file</param>
        /// <returns></returns>
        public bool Open(ref string filename, bool closeprogresswhendone, bool convertwav)
        {
            if (!this.CheckFile(ref filename, closeprogresswhendone, convertwav))
                return false;

            if (convertwav)
            {
                if (this.sourcefiles == null)
                    return false;

                SourceFile source = this.sourcefiles.Add(filename);

                if (source == null)
                    return false;
                if (this.rootblock != null)
                    this.FreeDataBlocks();

                this.rootblock = new DataBlock(source, 0, source.AudioProperties.SampleCount);
                this.currentblock = this.rootblock;
            }
            return true;
        }

        /// <summary>
        /// Opens a file as the
        /// working file to be edited.
        /// Does not re-encode the audio file but acts as "raw mode", i.e. just reads the file and opens it as is.
        /// This should not be used for mp3 files as they most often have varying bitsize in the 
        /// format which can confuse this class.
        /// </summary>
        /// <param name="filename">The file to open and read</param>
        /// <returns></returns>
        public bool OpenDirect(string filename)
        {
            SourceFile source = this.sourcefiles.Add(filename);

            if (source == null)
            {
                return false;
            }

            if (this.rootblock != null)
                this.FreeDataBlocks();

            this.rootblock = new DataBlock(source, 0, source.AudioProperties.SampleCount);
            this.currentblock = this.rootblock;

            return true;
        }

        /// <summary>
        /// Resets this working file and frees all resources.
        /// This should be called once before a file is opened unless
        /// using the constructor that opens the file.
        /// </summary>
        public void Close()
        {
            // Free all allocated buffers and datablocks
            this.FreeDataBlocks();
            if (this.sourcefiles != null)
                this.sourcefiles.ClearFiles();
            if (this.peaks != null)
            {
                this.peaks.Min = 0;
                this.peaks.Max = 0;
            }
        }

        /// <summary>
        /// Cut a cosecutive number of samples.
        /// </summary>
        /// <param name="from">Start sample to cut</param>
        /// <param name="to">End sample to cut</param>
        public bool Cut(long from, long to)
        {
            if (to > SamplesCount)
                to = SamplesCount;

            PrintDBs(string.Format("Before Cut from:{0} - to:{1}", from, to));

            DataBlock startdb = null;
            DataBlock enddb = null;

            long srelative = 0;
            long erelative = 0;

            this.GetDataBlocks(from, to, ref startdb, ref enddb, ref srelative, ref erelative);

            // The block that follows the cut range is remembered before any relinking, so the
            // chain can be joined back to it afterwards.
            DataBlock removed = enddb.Next;

            if (startdb == enddb)
            {
                // The cut covers the whole block, so the block is unlinked instead of being split.
                if ((erelative - srelative) == startdb.SamplesCount)
                {
                    if (startdb == this.rootblock)
                    {
                        // Cutting the only block is refused, which keeps the root from ever
                        // becoming null here.
                        if (removed == null)
                        {
                            return false;
                        }
                        // Cut the root datablock
                        this.rootblock = removed;
                        this.rootblock.Previous = null;
                        return true;
                    }
                    else
                    {
                        // Cut the remaining part of the datablock
                        DataBlock prev = startdb.Previous;
                        if (removed != null)
                            removed.Previous = prev;
                        if (prev != null)
                            prev.Next = removed;
                    }
                }
                else if (erelative != startdb.SourceFileSampleEnd)
                {
                    // A cut inside a block splits it. The tail after the cut becomes a new block
                    // that keeps the original gain and normalization.
                    DataBlock split = new DataBlock(startdb.SourceFile, erelative, startdb.SourceFileSampleEnd);

                    if (srelative != startdb.SourceFileSampleStart)
                    {
                        // The head keeps the part before the cut, and the tail is linked right
                        // after it.
                        startdb.SourceFileSampleEnd = srelative;
                        startdb.Next = split;
                        split.Previous = startdb;
                    }
                    else if (srelative == startdb.SourceFileSampleStart)
                    {
                        // When the cut starts at the block start, the head is dropped and the tail
                        // takes its place in the chain, becoming the root if the head was the
                        // root.
                        if (startdb.Previous != null)
                        {
                            startdb.Previous.Next = split;
                        }
                        split.Previous = startdb.Previous;
                        if (startdb == this.rootblock)
                        {
                            this.rootblock = split;
                        }
                    }
                    split.Next = removed;
                    if (removed != null)
                    {
                        removed.Previous = split;
                    }
                    split.NormalizeNeg = startdb.NormalizeNeg;
                    split.NormalizePos = startdb.NormalizePos;
                    split.Gain = startdb.Gain;
                }
                else
                {
                    // The cut reaches the end of the block, so only the end is pulled back.
                    startdb.SourceFileSampleEnd = srelative;
                }
            }
            else
            {
                // A cut spanning several blocks trims the start block's end and the end block's
                // start, then joins the two directly. Any blocks in between fall out of the chain.
                if ((startdb.SourceFileSampleStart != srelative) &&
                    (startdb.SourceFileSampleEnd != srelative) &&
                    (enddb.SourceFileSampleStart != erelative) &&
                    (enddb.SourceFileSampleEnd != erelative))
                {
                    startdb.SourceFileSampleEnd = srelative;
                    enddb.SourceFileSampleStart = erelative;
                    startdb.Next = enddb;
                    enddb.Previous = startdb;
                }
                else if ((startdb.SourceFileSampleEnd == srelative) &&
                          (enddb.SourceFileSampleStart != erelative) &&
                          (enddb.SourceFileSampleEnd != erelative))
                {
                    enddb.SourceFileSampleStart = erelative;
                    startdb.Next = enddb;
                    enddb.Previous = startdb;
                }
                else if ((startdb.SourceFileSampleEnd == srelative) &&
                          (enddb.SourceFileSampleEnd == erelative))
                {
                    startdb.Next = enddb.Next;
                    if (enddb.Next != null)
                        enddb.Next.Previous = startdb;
                }
                else if ((startdb.SourceFileSampleStart != srelative) &&
                         (startdb.SourceFileSampleEnd != srelative) &&
                         (enddb.SourceFileSampleEnd == erelative))
                {
                    startdb.SourceFileSampleEnd = srelative;
                    startdb.Next = enddb.Next;
                    if (enddb.Next != null)
                        enddb.Next.Previous = startdb;
                }
                else if ((startdb.SourceFileSampleStart == srelative) &&
                    (enddb.SourceFileSampleStart != erelative) &&
                    (enddb.SourceFileSampleEnd != erelative))
                {
                    enddb.SourceFileSampleStart = erelative;
                    enddb.Previous = startdb.Previous;
                    if (startdb.Previous != null)
                        startdb.Previous.Next = enddb;
                    else
                        this.rootblock = enddb;
                }
                else if (startdb.SourceFileSampleStart == srelative && (enddb.SourceFileSampleEnd == erelative && (to - from) == this.SamplesCount))
                {
                    // After this we need to create a NewRoot, an entire audio file should not really be cut.
                    this.NewRoot();
                }
                else if (startdb.SourceFileSampleStart == srelative &&
                         enddb.SourceFileSampleEnd == erelative && enddb.Next != null)
                {
                    enddb.Next.Previous = startdb.Previous;
                    if (startdb.Previous != null)
                        startdb.Previous.Next = enddb.Next;
                    else
                        this.rootblock = enddb.Next;
                }
            }
            PrintDBs(string.Format("After Cut from:{0} - to:{1}", from, to));
            return true;
        }

        /// <summary>
        /// Crop is reverse cut, that is, snip everything except the content of the datablocks.
        /// </summary>
        public bool Crop(DataBlock[] copieddb)
        {
            // Reverse cutting
            if (copieddb == null || copieddb.Length == 0)
            {
                return false;
            }
            // The given blocks replace the whole chain, starting from the first one; they must
            // already be linked to each other.
            this.rootblock = copieddb[0];
            return true;
        }

        /// <summary>
        /// Paste from inserts the the datablocks found in the DataBlocks array
        /// at the given start sample but replaces wat is already there.
        /// </summary>
        /// <param name="startsample"></param>
        /// <param name="endsample"></param>
        /// <param name="copieddb"></param>
        /// <returns></returns>
        public bool Paste(long startsample, long endsample, DataBlock[] copieddb)
        {
            // Replacing a range is a cut followed by a paste at the same start, with the
            // duplicate-paste check turned on.
            this.Cut(startsample, endsample);
            return this.Paste(startsample, copieddb, true);
        }

        private bool PasteInfoTheSame(long pasteatsample, DataBlock[] copieddb)
        {
            if (this.pasteinfo == null)
                return false;

            return pasteinfo.PasteInfoTheSame(pasteatsample, copieddb);
        }

        private void AssignPasteInfo(long pasteatsample, DataBlock[] copieddb)
        {
            if (this.pasteinfo == null)
                this.pasteinfo = new AudioPasteInfo();
            this.pasteinfo.pasteatsample = pasteatsample;
            this.pasteinfo.CopyDataBlocks(copieddb);
        }

        /// <summary>
        /// Paste inserts the the datablocks found in the DataBlocks array
        /// at the given start sample.
        /// </summary>
        /// <param name="pasteatsample"></param>
        /// <param name="copieddb"></param>
        /// <returns></returns>
        public bool Paste(long pasteatsample, DataBlock[] copieddb)
        {
            return this.Paste(pasteatsample, copieddb, false);
        }

        /// <summary>
        /// Paste inserts the the datablocks found in the DataBlocks array
        /// at the given start sample.
        /// </summary>
        /// <param name="pasteatsample"></param>
        /// <param name="copieddb"></param>
        /// <param name="docheck"></param>
        public bool Paste(long pasteatsample, DataBlock[] copieddb, bool docheck)
        {
            if (copieddb == null || copieddb.Length == 0)
            {
                // With no blocks given, the paste uses the copied-data temp file, and its sample
                // count is reported through copiedfiledatacount.
                if (System.IO.File.Exists(this.copieddbsfilename))
                {
                    return this.InsertFile(this.copieddbsfilename, pasteatsample, ref copiedfiledatacount);
                }
                return false;
            }

            copiedfiledatacount = 0;

            if (docheck)
            {
                // A paste identical to the last one, at the same sample with the same blocks, is
                // skipped so that a repeated request does not insert twice.
                if (this.PasteInfoTheSame(pasteatsample, copieddb))
                    return false;
            }
            this.AssignPasteInfo(pasteatsample, copieddb);

            DataBlock temp = null;

            temp = this.GetDataBlockFromSample(pasteatsample);

            if (temp == null)
            {
                // Pasting into an empty working file makes a copy of the first block the root;
                // only the first block is used in this case.
                if (pasteatsample == this.SamplesCount)
                {
                    if (this.SamplesCount == 0)
                    {
                        // Silent
                        this.rootblock = new DataBlock(copieddb[0].SourceFile, copieddb[0].SourceFileSampleStart, copieddb[0].SourceFileSampleEnd);
                        return true;
                    }
                }
            }

            long relative = 0;

            if (pasteatsample < this.SamplesCount)
            {
                relative = temp.RelativeTo(pasteatsample);
            }
            else if (pasteatsample > this.SamplesCount)
            {
                relative = temp.SourceFileSampleEnd;
            }
            else if (pasteatsample == this.SamplesCount)
            {
                relative = temp.SourceFileSampleEnd;
            }

            // The pasted blocks are fresh copies, so one copied set can be pasted more than once
            // without the copies sharing their links.
            DataBlock[] tempdb = new DataBlock[copieddb.Length];

            for (int i = 0; i < copieddb.Length; i++)
            {
                tempdb[i] = new DataBlock(copieddb[i].SourceFile, copieddb[i].SourceFileSampleStart, copieddb[i].SourceFileSampleEnd);
                tempdb[i].Gain = copieddb[i].Gain;
                tempdb[i].NormalizeNeg = copieddb[i].NormalizeNeg;
                tempdb[i].NormalizePos = copieddb[i].NormalizePos;
                if (i > 0)
                {
                    tempdb[i].Previous = tempdb[i - 1];
                    tempdb[i - 1].Next = tempdb[i];
                }
            }

            DataBlock nextdb = temp.Next;

            PrintDBs(string.Format("Before Paste at sample:{0}", pasteatsample));

            // Pasting at the start of a block puts the copies in front of it, and they become the
            // new root if that block was the root.
            if (relative == temp.SourceFileSampleStart)
            {
                tempdb[0].Previous = temp.Previous;
                tempdb[tempdb.Length - 1].Next = temp;
                if (temp.Previous != null)
                    temp.Previous.Next = tempdb[0];
                temp.Previous = tempdb[tempdb.Length - 1];
                if (temp == this.rootblock)
                    this.rootblock = tempdb[0];
            }
            else if (relative > temp.SourceFileSampleStart && relative < temp.SourceFileSampleEnd)
            {
                // Pasting inside a block splits it at the paste point. The tail keeps the block's
                // gain and normalization and is linked after the pasted copies.
                DataBlock split = new DataBlock(temp.SourceFile, relative, temp.SourceFileSampleEnd);
                temp.SourceFileSampleEnd = relative;

                split.Next = nextdb;
                split.Previous = tempdb[tempdb.Length - 1];
                split.NormalizeNeg = temp.NormalizeNeg;
                split.NormalizePos = temp.NormalizePos;
                split.Gain = temp.Gain;
                tempdb[0].Previous = temp;
                tempdb[tempdb.Length - 1].Next = split;
                if (nextdb != null)
                    nextdb.Previous = split;
                temp.Next = tempdb[0];
            }
            else
            {
                // Pasting at the end of a block goes between that block and the next one.
                temp.Next = tempdb[0];
                tempdb[0].Previous = temp;

                tempdb[tempdb.Length - 1].Next = nextdb;
                if (nextdb != null)
                    nextdb.Previous = tempdb[tempdb.Length - 1];
            }
            PrintDBs(string.Format("After Paste at sample:{0}", pasteatsample));
            return true;
        }

        private void GetPeaks()
        {
            DataBlock temp = this.rootblock;

            if (this.peaks == null)
            {
                // Peaks start at the silent level for the format: 0 for 16-bit, 127 for 8-bit.
                if (this.BitsPerSample == 16)
                {
                    this.peaks = new AudioPeaks(0, 0);
                }
                else
                {
                    this.peaks = new AudioPeaks(127, 127);
                }
            }

            // A progress window with no fixed maximum is shown while each block's source peaks are
            // read.
            using (AudioProgressForm progress = new AudioProgressForm())
            {
                progress.Info = Resources.StatusReadingDotDotDot;
                progress.Text = Resources.StatusProgress;
                progress.ProgressMax = -1;
                progress.Show();
                Application.DoEvents();
                while (temp != null)
                {
                    AudioPeaks newpeaks = temp.SourceFile.PeakValues;
                    this.peaks.Min = Math.Min(this.peaks.Min, newpeaks.Min);
                    this.peaks.Max = Math.Max(this.peaks.Max, newpeaks.Max);
                    temp = temp.Next;

                }
            }
        }

        private void GetDataBlocks(long fromsample, long tosample, ref DataBlock startdb, ref DataBlock enddb, ref long srelative, ref long erelative)
        {
            startdb = this.GetDataBlockFromSample(fromsample);
            enddb = this.GetDataBlockFromSample(tosample);
            srelative = startdb.RelativeTo(fromsample);
            erelative = enddb.RelativeTo(tosample);

            // A range ending exactly on a block start is moved back to the previous block, so the
            // last sample of the range stays inside the range.
            if (erelative == 0 && enddb.Previous != null)
            {
                enddb = enddb.Previous;
                erelative = startdb.SamplesCount;
            }
        }

        /// <summary>
        /// Gain is additive, but never lower than -100; there is no upper limit.
        /// </summary>
        private int AdjustedGain(int currentgain, int gain)
        {
            int calcgain = currentgain + gain;
            if (calcgain < -100)
                return -100;
            return calcgain;
        }

        /// <summary>
        /// Change the gain for a given range.
        /// </summary>
        /// <param name="gain">The level to increase the gain by. A negative value means a decrease.</param>
        /// <param name="fromsample">First sample in the range</param>
        /// <param name="tosample">Last sample in the range</param>
        public bool Gain(int gain, long fromsample, long tosample)
        {
            // A gain over the full range changes every block directly, with no splitting. This
            // path adds the value without the -100 limit.
            if ((fromsample == 0) && (tosample == this.SamplesCount))
            {
                // Set this gain for all datablocks
                var item = this.rootblock;
                while (item != null)
                {
                    item.Gain += gain;
                    item = item.Next;
                }
                return true;
            }

            DataBlock startdb = null;
            DataBlock enddb = null;

            long srelative = 0;
            long erelative = 0;

            this.GetDataBlocks(fromsample, tosample, ref startdb, ref enddb, ref srelative, ref erelative);

            DataBlock removed = startdb.Next;

            if (startdb == enddb)
            {
                // The range is exactly one whole block, so only its gain changes.
                if ((erelative - srelative) == startdb.SamplesCount)
                {
                    // Gain for precist the same size as the datablock
                    startdb.Gain = this.AdjustedGain(startdb.Gain, gain);
                    return true;
                }
                else if (erelative != startdb.SourceFileSampleEnd)
                {
                    // A range strictly inside one block splits it into front, middle and back
                    // parts; only the middle part gets the new gain.
                    if (srelative != startdb.SourceFileSampleStart)
                    {
                        // Split original into createdMid
                        DataBlock createdBack = new DataBlock(startdb.SourceFile, erelative, startdb.SourceFileSampleEnd);
                        createdBack.Gain = startdb.Gain; // just copy value from original
                        createdBack.NormalizeNeg = startdb.NormalizeNeg;
                        createdBack.NormalizePos = startdb.NormalizePos;

                        DataBlock createdMid = new DataBlock(startdb.SourceFile, srelative, erelative);
                        createdMid.Gain = startdb.Gain; // just copy value from original
                        createdMid.NormalizeNeg = startdb.NormalizeNeg;
                        createdMid.NormalizePos = startdb.NormalizePos;
                        startdb.SourceFileSampleEnd = srelative;
                        startdb.Next = createdMid;
                        createdMid.Previous = startdb;

                        createdMid.Next = createdBack;
                        createdBack.Previous = createdMid;
                        createdBack.Next = removed;

                        if (removed != null)
                        {
                            removed.Previous = createdBack;
                        }

                        // Apply gain to only the middle part
                        createdMid.Gain = this.AdjustedGain(createdMid.Gain, gain);
                    }
                    else if (srelative == startdb.SourceFileSampleStart)
                    {
                        // split original into createdBack
                        DataBlock createdBack = new DataBlock(startdb.SourceFile, (long)erelative, startdb.SourceFileSampleEnd);
                        createdBack.Gain = startdb.Gain; // just copy value from original
                        createdBack.NormalizeNeg = startdb.NormalizeNeg;
                        createdBack.NormalizePos = startdb.NormalizePos;

                        // The range starts at the block start, so the block itself becomes the
                        // gained part and a back block keeps the old gain.
                        startdb.SourceFileSampleEnd = erelative;
                        startdb.Gain = this.AdjustedGain(startdb.Gain, gain);

                        startdb.Next = createdBack;
                        createdBack.Previous = startdb;

                        createdBack.Next = removed;
                        if (removed != null)
                        {
                            removed.Previous = createdBack;
                        }
                    }
                }
                else
                {
                    // Split right side from startdb Create BackCut from startdb end to newStartdb end and set right side up instead of original
                    DataBlock createdBack = new DataBlock(startdb.SourceFile, srelative, startdb.SourceFileSampleEnd);
                    createdBack.Gain = startdb.Gain; // just copy value from original
                    createdBack.NormalizeNeg = startdb.NormalizeNeg;
                    createdBack.NormalizePos = startdb.NormalizePos;

                    startdb.SourceFileSampleEnd = srelative;
                    startdb.Next = createdBack;
                    createdBack.Previous = startdb;

                    createdBack.Next = removed;

                    if (removed != null)
                    {
                        removed.Previous = createdBack;
                    }

                    // Apply gain
                    createdBack.Gain = this.AdjustedGain(createdBack.Gain, gain);
                }
            }
            else
            {
                // Handle all elements in-between, shift them directly
                for (DataBlock middle = startdb.Next; middle != null && middle != enddb; middle = middle.Next)
                {
                    middle.Gain = this.AdjustedGain(middle.Gain, gain);
                }

                if (srelative != startdb.SourceFileSampleEnd)
                {
                    // Edge case start
                    if (srelative != startdb.SourceFileSampleStart)
                    {
                        // split original into createdFront
                        DataBlock createdFront = new DataBlock(startdb.SourceFile, srelative, startdb.SourceFileSampleEnd);
                        createdFront.Gain = startdb.Gain; // just copy value from original
                        createdFront.NormalizeNeg = startdb.NormalizeNeg;
                        createdFront.NormalizePos = startdb.NormalizePos;

                        startdb.SourceFileSampleEnd = srelative;
                        startdb.Next = createdFront;
                        createdFront.Previous = startdb;

                        createdFront.Next = removed;
                        if (removed != null)
                        {
                            removed.Previous = createdFront;
                        }

                        // Apply gain
                        createdFront.Gain = this.AdjustedGain(createdFront.Gain, gain);
                    }
                    else if (srelative == startdb.SourceFileSampleStart)
                    {
                        startdb.Gain = this.AdjustedGain(startdb.Gain, gain);
                    }
                }

                if (erelative == enddb.SourceFileSampleEnd)
                {
                    enddb.Gain = this.AdjustedGain(enddb.Gain, gain);
                }
                // Edge case End
                else if (erelative != enddb.SourceFileSampleStart)
                {
                    // The front part of the end block, up to the end of the range, becomes its own
                    // gained block placed before the rest of the end block.
                    DataBlock createdBack = new DataBlock(enddb.SourceFile, enddb.SourceFileSampleStart, erelative);
                    createdBack.Gain = enddb.Gain; // just copy value from original
                    createdBack.NormalizeNeg = enddb.NormalizeNeg;
                    createdBack.NormalizePos = enddb.NormalizePos;

                    enddb.SourceFileSampleStart = erelative;

                    createdBack.Previous = enddb.Previous;
                    createdBack.Next = enddb;
                    enddb.Previous.Next = createdBack;
                    enddb.Previous = createdBack;

                    // Apply gain
                    createdBack.Gain = this.AdjustedGain(createdBack.Gain, gain);
                }
            }
            PrintDBs(string.Format("After gain from:{0} - to:{1}", fromsample, tosample));
            return true;
        }

        /// <summary>
        /// Normalize the whole file without knowing what it is that is being normalized.
        /// That is, this is not how to cut and normalize
        /// </summary>
        /// <param name="fromsample">Start first sample that is being cut, not taken into account at the moment</param>
        /// <param name="tosample">End sample that is being cut, not taken into account at the moment</param>
        public bool Normalize(long fromsample, long tosample)
        {
            this.GetPeaks();

            var item = this.rootblock;
            while (item != null)
            {
                // Every block gets the same global peaks, so normalization scales the whole chain
                // evenly whatever range was passed in.
                item.NormalizePos = peaks.Max;
                item.NormalizeNeg = peaks.Min;
                item = item.Next;
            }

            return true;
        }

        /// <summary>
        /// Shows all data blocks and their max and min.
        /// </summary>
        public void PrintDBs(string why)
        {
            if (AudioLog.LoggingEnabled() == false)
                return;

            AudioLog.LogMessage("   ");
            AudioLog.LogMessage(string.Format("*******  -- {0} -- *******", why));


            // Test the rootblock to be sure all is well with the memory allocation. Not needed though if code is working as it should.
            DataBlock temp = this.rootblock;
            int i = 0;

            while (temp != null)
            {
                i++;
                temp = temp.Next;
            }

            AudioLog.LogMessage(string.Format("datablock count" + " = {0}", i));

            i = 0;
            temp = this.rootblock;
            long count = 0;

            while (temp != null)
            {
                count += temp.SamplesCount;
                AudioLog.LogMessage(string.Format("db={0} f={1}, t={2}, samples={3}, time={4}", i++, temp.SourceFileSampleStart, temp.SourceFileSampleEnd, count, temp.Duration));
                temp = temp.Next;
            }

            AudioLog.LogMessage(" now backwards ");

            i--;
            temp = this.LastBlock;

            while (temp != null)
            {
                AudioLog.LogMessage(string.Format("db={0} f={1}, t={2}, samples={3}, time={4}", i--, temp.SourceFileSampleStart, temp.SourceFileSampleEnd, count, temp.Duration));
                count -= temp.SamplesCount;
                temp = temp.Previous;
            }
            AudioLog.LogMessage(string.Format("DONE *******  -- {0} -- *******", why));
            AudioLog.LogMessage("   ");
        }

        /// <summary>
        /// View only
        /// </summary>
        public int viewinc;

        /// <summary>
        /// Gets the main audio file in this working file.
        /// </summary>
        public string Filename
        {
            get
            {
                if (this.sourcefiles.Count <= 0)
                    return string.Empty;

                return this.sourcefiles[0].FileName;
            }
        }

        /// <summary>
        /// Gets number of audio channels, and zero if there is no audio.
        /// </summary>
        public int Channels
        {
            get
            {
                if (this.sourcefiles.Count <= 0)
                    return 0;

                return this.sourcefiles[0].AudioProperties.Channels;
            }
        }

        /// <summary>
        /// Gets the audio file size in bytes.
        /// </summary>
        public uint DataSize
        {
            get
            {
                DataBlock temp = this.rootblock;
                uint value = 0;
                while (temp != null)
                {
                    value += temp.DataSize;
                    temp = temp.Next;
                }
                return value;
            }
        }

        public uint FileSize
        {
            get
            {
                DataBlock temp = this.rootblock;
                uint value = 0;
                while (temp != null)
                {
                    value += temp.FileSize;
                    temp = temp.Next;
                }
                return value;
            }
        }

        /// <summary>
        /// Gets the duration in sec for the audio as a float.
        /// </summary>
        public float Duration
        {
            get
            {
                float value = 0.0F;
                if (this.Valid)
                    value = this.InternalDuration;
                return value;
            }
        }

        private float InternalDuration
        {
            get
            {
                float value = 0;
                DataBlock temp = this.rootblock;
                while (temp != null)
                {
                    value += temp.Duration;
                    temp = temp.Next;
                }
                return value;
            }

        }

        /// <summary>
        /// Gets the samples per second as an uint value.
        /// </summary>
        public uint SamplesPerSecond
        {
            get
            {
                if (this.Valid)
                    return this.sourcefiles[0].AudioProperties.SamplesPerSecond;
                return 0;
            }
        }

        /// <summary>
        /// Gets bits per sample (16 bits for MP3).
        /// </summary>
        public ushort BitsPerSample
        {
            get
            {
                if (this.Valid)
                    return this.sourcefiles[0].AudioProperties.Bits;
                return 0;
            }
        }

        /// <summary>
        /// Gets the current duration of the audio file as a formatted string in the
        /// Format of hh:mm:ss:[SPS].
        /// </summary>
        public string DurationAsString
        {
            get
            {
                return AudioHelper.TimeToString(this.Duration * 1000.0F);
            }
        }

        /// <summary>
        /// Gets the total number of samples based on all added audio files.
        /// </summary>
        public long SamplesCount
        {
            get
            {
                if (this.Valid)
                {
                    DataBlock temp = this.rootblock;
                    long samples = 0;
                    while (temp != null)
                    {
                        samples += temp.SamplesCount;
                        temp = temp.Next;
                    }
                    return samples;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets the DataBlock item in the list of objects
        /// that describes a source file and its range.
        /// </summary>
        public DataBlock Root
        {
            get
            {
                // When there are source files but no root, a root covering the whole first file is
                // built lazily.
                if (this.rootblock == null && this.sourcefiles.Count > 0)
                {
                    // Create a new one with the raw mode
                    this.rootblock = new DataBlock(this.sourcefiles[0], 0, this.sourcefiles[0].AudioProperties.SampleCount);
                }
                return this.rootblock;
            }
        }

        /// <summary>
        /// Creates a new rootblock after a cut.
        /// This is the assign the content of a cut file as the raw mode file.
        /// </summary>
        public void NewRoot()
        {
            SourceFile source = new SourceFile(string.Empty);
            // Zero bytes of silence, so the new root has no samples but keeps the format of the
            // old root.
            source.SetSilentData(0, (ushort)this.Root.Bitrate, this.Root.SamplesPerSecond);
            // Create a silent datablock
            this.rootblock = new DataBlock(source, 0, source.AudioProperties.SampleCount);
            this.currentblock = this.rootblock;
        }

        /// <summary>
        /// Gets the DataBlock object that has plays a given sample.
        /// This also sets the internal "current" datablock.
        /// </summary>
        /// <param name="samplenumber">The sample to look for</param>
        /// <returns>the DataBlock</returns>
        public DataBlock GetDataBlockFromSample(long samplenumber)
        {
            return this.GetDataBlockFromSample(samplenumber, true);
        }

        /// <summary>
        /// Gets the DataBlock object that has plays a given sample.
        /// This also sets the internal "current" datablock.
        /// </summary>
        /// <param name="samplenumber">The sample to look for</param>
        /// <param name="endok">
        /// When false always return the start of the next datablock of at end samples.
        /// </param>
        /// <returns>the DataBlock</returns>
        public DataBlock GetDataBlockFromSample(long samplenumber, bool endok)
        {
            // A sample at or past the end maps to the last block, which lets a paste at the very
            // end attach after it.
            if (samplenumber >= this.SamplesCount)
                return this.LastBlock;

            DataBlock temp = this.rootblock;
            long fromsample = 0;
            do
            {
                if ((samplenumber <= (fromsample + temp.SamplesCount))
                    && (samplenumber >= fromsample))
                {
                    // When endok is false, a sample on a block boundary goes to the next block if
                    // there is one.
                    if (samplenumber == (fromsample + temp.SamplesCount) && !endok)
                    {
                        if (temp.Next != null)
                            return temp.Next;
                    }
                    return temp;
                }

                fromsample += temp.SamplesCount;
                temp = temp.Next;
            } while (temp != null);

            return null;
        }

        /// <summary>
        ///  Gets the last datablock, may be slow for large audio files.
        /// </summary>
        public DataBlock LastBlock
        {
            get
            {
                DataBlock temp = this.rootblock;
                while (temp != null)
                {
                    if (temp.Next == null)
                        return temp;
                    temp = temp.Next;
                }
                return temp;
            }
        }

        /// <summary>
        /// Gets true if this object is valid for use.
        /// </summary>
        public bool Valid
        {
            get
            {
                if( this.disposed )
                    return false;

                if( this.sourcefiles == null )
                    return false;

                if (this.sourcefiles.Count > 0)
                {
                    IAudioProperties properties = null;

                    // Properties are read from disk on demand, so a missing file makes the object
                    // invalid here instead of throwing later.
                    if (this.sourcefiles[0] != null)
                        properties = this.sourcefiles[0].AudioProperties; // Must check for null here since read from disk dynamically so it might no exists anymore for MDF files

                    if (properties == null)
                        return false;

                    return properties.IsValid;
                }
                return false;
            }
        }

        /// <summary>
        /// View only
        /// </summary>
        public int SamplesPerPixel
        {
            get
            {
                return samplesperpixel;
            }

            set
            {
                samplesperpixel = Math.Max(value, 1);
            }
        }

        /// <summary>
        /// View only
        /// </summary>
        public float FromSec
        {
            get
            {
                return fromsec;
            }

            set
            {
                fromsec = Math.Max(value, 0);
            }
        }

        public float ToSec
        {
            get
            {
                return tosec;
            }

            set
            {
                if (this.Valid)
                    tosec = Math.Min(value, this.Duration);
                else
                    tosec = value;
            }
        }

        /// <summary>
        /// Gets the current sample the "player head" is at.
        /// </summary>
        public long Position
        {
            get
            {
                return this.position;
            }
        }

        /// <summary>
        /// Gets the visibility state for the position marker.
        /// </summary>
        public bool EndVisible
        {
            get
            {
                return this.endvisible;
            }
        }

        /// <summary>
        /// Draws the view buffer to a graph.
        /// </summary>
        /// <param name="graphics">The graphics object where the audio is to be drawn.</param>
        /// <param name="scrollpos">The scroll position which in pixels equals to the "from" sample, i.e. where the drawing begins.</param>
        /// <param name="rect">Total size and x,y coordinate of the graph to be drawn.</param>
        /// <param name="wavepen">The pen/color used for the audio.</param>
        /// <param name="selectedwavepen">The pen/color used for the selection.</param>
        /// <param name="linepen">The pen/color used for the center line.</param>
        /// <param name="bmpwidth">The width of the off screen bitmap.</param>
        /// <param name="toppanelheight">The height of the top panel.</param>
        /// <param name="end">The width of the end (i.e. the "length") of the sample data.</param>
        public void Draw(Graphics graphics, int scrollpos, Rectangle rect, Pen wavepen, Pen selectedwavepen, Pen linepen, int bmpwidth, int toppanelheight, int end, float zoom, Rectangle selectionrect)
        {
            this.Draw(new GraphicsDrawer(graphics), scrollpos, rect, wavepen, selectedwavepen,  linepen, bmpwidth, toppanelheight, end, zoom, selectionrect);

        }

        public void Draw(IDrawPath graphics, int scrollpos, Rectangle rect, Pen wavepen, Pen selectedwavepen, Pen linepen, int bmpwidth, int toppanelheight, int end, float zoom, Rectangle selectionrect)
        {
            graphics.Clear();

                rect.Height -= toppanelheight;
                if (this.Valid)
                {
                    if (this.BitsPerSample == 16)
                    {
                        this.Draw16Bit2(graphics, scrollpos, rect, wavepen, linepen, zoom, this.viewdata,bmpwidth, selectionrect);
                    }
                    else
                    {
                        this.Draw8Bit2(graphics, scrollpos, rect, wavepen, linepen, zoom, this.viewdata, bmpwidth, selectionrect);
                    }
                   

                }
                

            if(this.selectionPath != null)
            {
                graphics.DrawPath(selectedwavepen, this.selectionPath);
            }
            

                // Draw the center line
                graphics.DrawLine(linepen, rect.X, rect.Height / 2, rect.Width, rect.Height / 2);
                

                // Draw the end mark [optional
                endvisible = end - scrollpos <= bmpwidth;
                if (endvisible)
                {
                    using (Pen endpen = new Pen(Color.Gray))
                    {
                        endpen.DashStyle = DashStyle.Dot;
                        if (end >= 0)
                            graphics.DrawLine(endpen, end - scrollpos, 0, end - scrollpos, rect.Height);
                    }
                }
        }


        public void ResetView()
        {

            if( this.savedpath != null )
            {
                this.savedpath.Dispose();
            }
            savedpath = null;

            if( this.selectionPath != null )
            {
                this.selectionPath.Dispose();
            }
            selectionPath = null;
        }   

        public void Draw16Bit2(IDrawPath graphics, int scrollpos, Rectangle rect, Pen wavepen, Pen linepen, float zoom, System.Int16[] data, int drawwidth, Rectangle selectionrect)
        {
            // The cached path is reused only while the rectangle, scroll, width and zoom are all
            // unchanged; any change rebuilds it.
            if (this.savedpath != null)
            {
                if (this.pathrect == rect)
                {
                    if (this.savedscrollpos == scrollpos)
                    {
                        if (this.saveddrawwidth == drawwidth)
                        {
                            if (this.savedzoom == zoom)
                            {

                                graphics.DrawPath(wavepen, this.savedpath);
                                return;
                            }
                        }
                    }
                }
            }

            this.pathrect = rect;
            this.savedscrollpos = scrollpos;
            this.saveddrawwidth = drawwidth;
            this.savedzoom = zoom;

            // Horizontal pixel step per drawn sample, worked out from the display width, the
            // show-all zoom and the number of samples fetched in RefreshViewData.
            float viewwidth = displaywidth * showAllZoom / samplestoget; // sampleperpixel.

            // Scale from the 16-bit range to pixels. Example: a height of 200 gives 200/65535
            // pixels per unit.
            float d = (float)rect.Height / (float)ushort.MaxValue;


            // The most left pixel
            float left = rect.X;

            float val = 0; // Max

            // The first sample drawn follows the scroll offset scaled by zoom and the pixel step.
            int firstsample = (int)Math.Round((rect.X + scrollpos) * zoom / viewwidth);
            int sample = firstsample;
            float hh = rect.Height / 2;

            if (this.savedpath != null)
            {
                this.savedpath.Dispose();
            }
            if (this.selectionPath != null) {

                this.selectionPath.Dispose();
            }


            this.selectionPath = new GraphicsPath();
            this.savedpath = new GraphicsPath();

            try
            {
                float b = hh, y = hh;
                float r = hh;

                if (data != null)
                {
                    while (left <= rect.X + drawwidth && sample < data.Length)
                    {
                        val = hh + (data[sample] * -d);

                        // The optimized version below draws the max for every pixel available on screen

                        if (sample % (int)Math.Round(zoom) == 0 || sample == firstsample)
                        {
                            if (sample != firstsample)
                            {
                                savedpath.AddLine(left, b, left, r);
                                savedpath.AddLine(left, r, left, y);

                                // Outside the selection, a zero-length line at the centre keeps
                                // the selection path in step with the wave path.
                                if (selectionrect != Rectangle.Empty) {

                                    if (left >= selectionrect.Left && left <= selectionrect.Right)
                                    {
                                        this.selectionPath.AddLine(left, b, left, r);
                                        this.selectionPath.AddLine(left, r, left, y);
                                    } else
                                        this.selectionPath.AddLine(left, hh, left, hh);


                                }


                                r = y;
                                y = 0;
                                b = rect.Height;
                            }
                            else
                            {
                                savedpath.AddLine(left, hh, left, val);
                                this.selectionPath.AddLine(left, hh, left, val);
                                r = val;
                            }
                        }

                        b = Math.Min(b, val);
                        y = Math.Max(y, val);

                        if (sample != firstsample && sample % (int)Math.Round(zoom) == 0)
                        {
                            left += viewwidth;
                        }
                        // Maybe some speed here by incrementing sample by standard steps near the start
                        // and end of the path.
                        sample++;
                    }
                }
            }
            finally
            {
                graphics.DrawPath(wavepen, this.savedpath);

            }
        }

        public void Draw8Bit2(IDrawPath graphics, int scrollpos, Rectangle rect, Pen wavepen, Pen linepen, float zoom, System.Int16[] data, int drawwidth, Rectangle selectionrect)
        {
            
            // The 8-bit cache check does not look at zoom, so a zoom change alone reuses the old
            // path.
            if (this.savedpath != null)
            {
                if (this.pathrect == rect)
                {
                    if (this.savedscrollpos == scrollpos)
                    {
                        if (this.saveddrawwidth == drawwidth)
                        {
                            graphics.DrawPath(wavepen, this.savedpath);
                            return;
                        }
                    }
                }
            }

            this.pathrect = rect;
            this.savedscrollpos = scrollpos;
            this.saveddrawwidth = drawwidth;

            float d = (float)rect.Height / (float)Byte.MaxValue;


            float left = rect.X;

            float val = 0;

            int sample = (rect.X + scrollpos) * (int)zoom;
            float hh = rect.Height / 2;

            if (this.savedpath != null)
            {
                this.savedpath.Dispose();
            }
            if (this.selectionPath != null)
            {

                this.selectionPath.Dispose();
            }
            
            this.selectionPath = new GraphicsPath();

            savedpath = new GraphicsPath();

            try
            {
                float last = hh, top = hh, bottom = hh;

                if (data != null)
                {
                    while (left <= rect.X + drawwidth && sample < data.Length)
                    {
                        val = hh;
                        // 8-bit audio is centred on 127; values above it are drawn below the
                        // centre line and values below it above the line, scaled by height/255.
                        if (data[sample] == 127 || data[sample] == 0)
                        {
                            val = hh;
                        }
                        else if (data[sample] > 127)
                        {
                            val = hh + (Math.Abs((float)(127 - data[sample])) * d);
                        }
                        else
                        {
                            val = hh - (Math.Abs((float)(127 - data[sample])) * d);
                        }

                        if (sample % zoom == 0)
                        {

                            if (sample != 0)
                            {
                                savedpath.AddLine(left, top, left, bottom);
                                savedpath.AddLine(left, bottom, left, last);

                                if (selectionrect != Rectangle.Empty)
                                {

                                    if (left >= selectionrect.Left && left <= selectionrect.Right)
                                    {
                                        this.selectionPath.AddLine(left, top, left, bottom);
                                        this.selectionPath.AddLine(left, bottom, left, last);
                                    }
                                    else
                                        this.selectionPath.AddLine(left, hh, left, hh);


                                }


                                bottom = last;
                                last = 0;
                                top = rect.Height;
                            }
                            else
                            {
                                savedpath.AddLine(left, hh, left, val);
                                this.selectionPath.AddLine(left, hh, left, val);
                                bottom = val;
                            }
                        }

                        top = Math.Min(top, val);
                        last = Math.Max(last, val);

                        if (sample != 0 && sample % zoom == 0)
                        {
                            left += 1;
                        }
                        sample++;
                    }
                }
            }
            finally
            {
                graphics.DrawPath(wavepen, savedpath);
            }
        }

      


        /// <summary>
        /// Draws the view buffer to a graph.
        /// </summary>
        /// <param name="g">The graphics object where the audio is to be drawn.</param>
        /// <param name="rect">Total size and x,y coordinate of the graph to be drawn.</param>
        /// <param name="wavepen">The pen/color used for the audio.</param>
        /// <param name="linepen">The pen/color used for the center line.</param>
        /// <param name="bmpwidth">The width of the off screen bitmap.</param>
        /// <param name="toppanelheight">The height of the top panel.</param>
        /// <param name="end">The width of the end (i.e. the "length") of the sample data.</param>
        public void Draw(Graphics graphics, Rectangle rect, Pen wavepen, Pen linepen, int bmpwidth, int toppanelheight, int end, float zoom)
        {
            rect.Height -= toppanelheight;
            if (this.Valid)
            {
                if (this.BitsPerSample == 16)
                {
                    this.Draw16Bit(graphics, rect, wavepen, linepen, zoom);
                }
                else
                {
                    this.Draw8Bit(graphics, rect, wavepen, linepen, zoom);
                }

            }
            graphics.DrawLine(linepen, rect.X, rect.Height / 2, Math.Max(rect.Width, bmpwidth), rect.Height / 2);

            using (Pen endpen = new Pen(Color.Gray))
            {
                endpen.DashStyle = DashStyle.Dot;
                if (end >= 0)
                    graphics.DrawLine(endpen, end, 0, end, rect.Height);
            }

        }

        /// <summary>
        /// Draws the 16-bit view data to a GDI+ buffer.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rect"></param>
        /// <param name="wavepen"></param>
        /// <param name="linepen"></param>
        /// <param name="zoom"></param>
        public void Draw16Bit(Graphics graphics, Rectangle rect, Pen wavepen, Pen linepen, float zoom)
        {
            this.Draw16Bit(graphics, rect, wavepen, linepen, zoom, this.viewdata);
        }

        /// <summary>
        /// Draws 16-bit sample data to a GDI+ buffer.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rect"></param>
        /// <param name="wavepen"></param>
        /// <param name="linepen"></param>
        /// <param name="zoom"></param>
        /// <param name="data"></param>
        public void Draw16Bit(Graphics graphics, Rectangle rect, Pen wavepen, Pen linepen, float zoom, System.Int16[] data)
        {
            float d = (float)rect.Height / (float)ushort.MaxValue;

            float half = 0;
            float val = 0; // Max

            int sample = 0;
            float hh = rect.Height / 2;

            //Set up the current pen
            GraphicsPath path = new GraphicsPath();
            try
            {
                PointF last = new PointF(0, (rect.Height / 2));
                if (data != null)
                {
                    while (half <= rect.Right && sample < data.Length)
                    {
                        val = hh + (data[sample] * -d);

                        path.AddLine(last.X, last.Y, half, val);
                        last.X = half;
                        last.Y = val;

                        if (sample % zoom == 0)
                        {
                            half++;
                        }
                        // Maybe some speed here by incrementing sample by standard steps near the start
                        // and end of the path.
                        sample++;
                    }
                }
            }
            finally
            {
                graphics.DrawPath(wavepen, path);
                path.Dispose();
            }

        }

        /// <summary>
        /// Draws the 8-bit view data to a GDI+ buffer.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rect"></param>
        /// <param name="wavepen"></param>
        /// <param name="linepen"></param>
        /// <param name="zoom"></param>
        public void Draw8Bit(Graphics graphics, Rectangle rect, Pen wavepen, Pen linepen, float zoom)
        {
            this.Draw8Bit(graphics, rect, wavepen, linepen, zoom, this.viewdata);
        }

        /// <summary>
        /// Draws 8-bit sample data to a GDI+ buffer.
        /// </summary>
        public void Draw8Bit(Graphics graphics, Rectangle rect, Pen wavepen, Pen linepen, float zoom, System.Int16[] data)
        {
            float d = (float)rect.Height / (float)Byte.MaxValue;

            float half = 0;
            float val = 0;

            float hh = rect.Height / 2;
            float last = hh;

            float lastval = 0;

            int sample = 0;

            int dsLength = 0;
            if (data != null)
                dsLength = data.Length;

            GraphicsPath path = new GraphicsPath();

            try
            {
                if (data != null)
                {
                    while (half < rect.Right && sample < dsLength)
                    {
                        val = hh;
                        if (data[sample] == 127 || data[sample] == 0)
                        {
                            val = hh;
                        }
                        else if (data[sample] > 127)
                        {
                            val = hh + (Math.Abs((float)(127 - data[sample])) * d);
                        }
                        else
                        {
                            val = hh - (Math.Abs((float)(127 - data[sample])) * d);
                        }

                        path.AddLine(lastval, last, half, val);
                        lastval = half;
                        last = val;

                        if (sample != 0 && sample % zoom == 0)
                        {
                            half++;
                        }
                        // Maybe some speed here by incrementing sample by standard steps near the start
                        // and end of the path.
                        sample++;
                    }
                }
            }
            finally
            {
                graphics.DrawPath(wavepen, path);
                path.Dispose();
            }
        }

        /// <summary>
        /// Cancels a running retrieval of amplitude-by-time data.
        /// </summary>
        public void CancelGetWaveDataPath()
        {
            this.cancelGetPath = true;
        }

        /// <summary>
        /// Retrieves amplitude-by-time data as a path.
        /// </summary>
        /// <param name="drawsize">The size of the client area to draw on.</param>
        /// <param name="fromtime">The start location (time in msec) in the WAV stream.</param>
        /// <param name="totime">The end location (time in msec) in the WAV stream.</param>
        public GraphicsPath GetWaveDataPath(Size drawsize, long fromtime, long totime, CancellationToken? cancellationToken = null)
        {
            PathData pd = this.GetWavePathData(drawsize, fromtime, totime, cancellationToken);
            return new GraphicsPath(pd.Points, pd.Types);
        }

        public PathData GetWavePathData(Size drawsize, long fromtime, long totime, CancellationToken? cancellationToken = null)
        {
            lock (WorkingFile.wavelocker)
            {
                this.cancelGetPath = false;

                ushort bits = this.BitsPerSample;
                
                // Duration in samples. Example: 2000 ms at 44100 Hz gives 88200.
                int duration = (int)((totime - fromtime) / ((float)1000.0F) * this.SamplesPerSecond);

                int inc = 1;
                int fdt = 1;
                int tods = 2;

                // At most maxZoom samples per pixel are fetched.
                int samplestodraw = Math.Min(drawsize.Width * AudioConversion.maxZoom, duration);

                // This is where we create the arrays that act as buffers for reading from the
                // files of audio data. The size of these buffers is samplestoget
                if (bits == 16)
                {
                    // The floor and ceiling steps are used in turn, so the reading averages the
                    // exact ratio. Example: 88200 samples over 40000 gives steps of 2 and 3.
                    inc = (int)Math.Floor((double)duration / (double)samplestodraw);

                    fdt = (int)Math.Ceiling((double)duration / (double)samplestodraw);

                    // Provide an exact size point...

                    samplestodraw = duration / inc;
                    // For 16-bit audio the steps are doubled to turn samples into bytes.
                    inc = inc * 2;  // Both left and right channels
                    fdt = fdt * 2;
                    tods = inc;
                }
                else
                {
                    inc = (int)Math.Floor((double)duration / (double)samplestodraw);

                    fdt = (int)Math.Ceiling((double)duration / (double)samplestodraw);

                    // Provide an exact size point...

                    samplestodraw = duration / inc;
                    tods = inc;
                }

                short[] viewdata = new short[samplestodraw];

                int viewpos = 0;

                this.ResetSourceFiles();

                SourceFile sfile = null;

                if (this.currentblock != null)
                    sfile = this.currentblock.SourceFile;

                int cn = 0;

                if (sfile != null)
                {
                    sfile.CurrentSample = this.currentblock.SourceFileSampleStart;

                    while (this.currentblock != null && (viewpos < viewdata.Length) && (!this.cancelGetPath))
                    {
                        if (cancellationToken != null)
                        {
                            cancellationToken.Value.ThrowIfCancellationRequested();
                        }
                        if (bits == 16)
                        {
                            viewdata[viewpos] = this.currentblock.Normalized16BitValue(sfile.ReadInt16);
                            if (cn == 0)
                            {
                                // Step skips the bytes between reads; the 2 bytes just read are
                                // taken off the step.
                                sfile.Step(tods - 2);
                                cn = 1;

                            }
                            else
                            {
                                sfile.Step(fdt - 2);
                                cn = 0;
                            }
                        }
                        else if (bits == 8)
                        {
                            viewdata[viewpos] = this.currentblock.Normalized8BitValue(sfile.ReadInt8);
                            if (cn == 0)
                            {
                                sfile.Step(tods - 1);
                                cn = 1;

                            }
                            else
                            {
                                sfile.Step(fdt - 1);
                                cn = 0;

                            }
                        }

                        // Once past the block end, reading moves on to the next block's source
                        // range.
                        if (this.currentblock != null && sfile.CurrentSample >= this.currentblock.SourceFileSampleEnd)
                        {
                            this.currentblock = this.currentblock.Next;

                            if (this.currentblock != null)
                            {
                                sfile = this.currentblock.SourceFile;
                                sfile.CurrentSample = this.currentblock.SourceFileSampleStart;
                            }

                        }

                        viewpos++;
                    }
                    if (this.cancelGetPath)
                        return null;


                    if (viewdata.Length > 0)
                    {
                        // Samples per pixel for the path; when there are fewer samples than pixels
                        // it falls back to the width.
                        int mq = viewpos / drawsize.Width == 0 ? drawsize.Width : viewpos / drawsize.Width;
                        return this.GetGraphicsPathData(viewdata, drawsize, mq, viewpos);
                    }
                }

                return new PathData();
            }
        }

        public GraphicsPath GetGraphicsPath(short[] data, Size size, int step, int ll, CancellationToken? cancellationToken = null)
        {
            var g = this.GetGraphicsPathData(data, size, step, ll, cancellationToken);

            return new GraphicsPath(g.Points, g.Types);
        }

        public PathData GetGraphicsPathData(short[] data, Size size, int step, int ll, CancellationToken? cancellationToken = null)
        {
            var pathpoints = new System.Collections.Generic.List<System.Drawing.PointF>();

            
            if (this.Valid)
            {
                if (data != null)
                {
                    Rectangle rect = new Rectangle(0, 0, size.Width, size.Height);
                    // The vertical scale depends on the sample width: the 16-bit range or the
                    // 8-bit range mapped onto the height.
                    float d = this.BitsPerSample == 16 ? rect.Height / (float)ushort.MaxValue : rect.Height / (float)Byte.MaxValue;

                    float left = 0;
                    float val = 0;
                    int sample = 0;
                    float origo = 0;

                    float top, bottom, last;

                    top = last = bottom = origo;

                    PointF lastPoint = new PointF(0, origo);

                    if (this.BitsPerSample == 16)
                    {
                        while (left <= rect.Right && sample < ll)
                        {
                            if (cancellationToken != null)
                            {
                                cancellationToken.Value.ThrowIfCancellationRequested();
                            }
                            val = origo + (data[sample] * -d);

                            // The optimized version below draws the max for every pixel available on screen
                            if (sample == 0 || sample % step == 0)
                            {
                                if (sample != 0)
                                {
                                    pathpoints.Add(new PointF(left, last));
                                    pathpoints.Add(new PointF(left, bottom));
                                    pathpoints.Add(new PointF(left, bottom));
                                    pathpoints.Add(new PointF(left, top));

                                    bottom = top;
                                    top = 0;
                                    last = rect.Height;
                                }
                                else
                                {
                                    pathpoints.Add(new PointF(left, origo));
                                    pathpoints.Add(new PointF(left, val));
                                    bottom = val;
                                }
                            }

                            last = Math.Min(last, val);
                            top = Math.Max(top, val);

                            if (sample != 0 && sample % step == 0)
                            {
                                left += 1;
                            }
                            // Maybe some speed here by incrementing sample by standard steps near the start
                            // and end of the path.
                            sample++;
                        }
                    }
                    else
                    {
                        while (left < rect.Right && sample < ll)
                        {
                            if (cancellationToken != null)
                            {
                                cancellationToken.Value.ThrowIfCancellationRequested();
                            }
                            val = origo + (data[sample] * -d);

                            if (data[sample] == 127 || data[sample] == 0)
                            {
                                val = origo;
                            }
                            else if (data[sample] > 127)
                            {
                                val = origo + (Math.Abs((float)(127 - data[sample])) * d);
                            }
                            else
                            {
                                val = origo - (Math.Abs((float)(127 - data[sample])) * d);
                            }

                            pathpoints.Add(new PointF(lastPoint.X, lastPoint.Y));
                            pathpoints.Add(new PointF(left, val));
                            lastPoint.X = left;
                            lastPoint.Y = val;

                            if (sample != 0 && sample % step == 0)
                            {
                                left += 1;
                            }
                            // Maybe some speed here by incrementing sample by standard steps near the start
                            // and end of the path.
                            sample++;
                        }
                    }

                    // Draw back to 0 up to the right edge
                    while (left <= rect.Right)
                    {
                        if (cancellationToken != null)
                        {
                            cancellationToken.Value.ThrowIfCancellationRequested();
                        }
                        pathpoints.Add(new PointF(left, origo));
                        pathpoints.Add(new PointF(left, origo));
                        left++;

                    }
                }
            }
            var p = new PathData();
            
            if (pathpoints.Count > 0)
            {
                p.Points = pathpoints.ToArray();
                p.Types = pathpoints.Select(_ => (byte)1).ToArray();
                // The first point starts the figure; all others are line points (type 1).
                p.Types[0] = (byte)PathPointType.Start;
            }
            return p;
        }

        /// <summary>
        /// Reads the sample data all over again to refresh the view data (i.e. reload it).
        /// </summary>
        /// <returns></returns>
        public bool RefreshViewData(int displaywidth, float? showAllZoom = null)
        {
            this.displaywidth = displaywidth;

            ushort bits = this.BitsPerSample;

            if (bits == 0)
                return false;

            this.viewdata = null;

            long samplecount = this.SamplesCount;

            if (samplecount <= 0)
                return false;

            // April 16, 2017
            // Zoom for PPI = Valid pixels in screen * ZOOM.
            // Maximal Ram used: ZOOM * ZOOM bytes of memory
            this.samplestoget = Math.Min(displaywidth * AudioConversion.maxZoom, samplecount);

            if (bits == 16)
            {
                // Create pairs of vectors to draw

                // New version Dec 2, 2011
                this.viewinc = (int)Math.Ceiling((double)samplecount / (double)this.samplestoget);

                // Provide an exact size point...
                this.samplestoget = samplecount / this.viewinc;

                // Make viewinc always even
                while ((this.viewinc % 2) != 0)
                    this.viewinc++;

                // Provide an exact size point...
                this.samplestoget = samplecount / this.viewinc;

                // This is a fix for mono audio, two 16-bit words draws double amonut of samples
                // compared to one 8-bit word which is what mono waveform display uses
                // Always double the value for viewinc for 16-bit audio.
                this.viewinc = this.viewinc * 2;
            }
            else
            {

                // New version Dec 2, 2011
                this.viewinc = (int)Math.Ceiling((double)samplecount / (double)this.samplestoget);

                // Provide an exact size point...
                this.samplestoget = samplecount / this.viewinc;

            }

            short[] sdata = new short[this.samplestoget];

            int viewpos = 0;

            this.ResetSourceFiles();

            SourceFile sfile = this.currentblock.SourceFile;

            long remainder;
            if (sfile != null)      // Nov 25, 2016
            {
                sfile.CurrentSample = this.currentblock.SourceFileSampleStart;

                while (this.currentblock != null && (viewpos < sdata.Length) && (!this.disposed))
                {
                    if (bits == 16)
                    {
                        sdata[viewpos] = this.currentblock.Normalized16BitValue(sfile.ReadInt16);
                        sfile.Step(this.viewinc - 2); // 2 bytes for 16-bit.
                    }
                    else if (bits == 8)
                    {
                        sdata[viewpos] = this.currentblock.Normalized8BitValue(sfile.ReadInt8);
                        sfile.Step(this.viewinc - 1); // 1 byte for 8 bit
                    }

                    if (sfile.CurrentSample >= this.currentblock.SourceFileSampleEnd)
                    {
                        // Whatever the step overshot past a block end is carried into the next
                        // block, so the spacing stays even across joins.
                        remainder = sfile.CurrentSample - this.currentblock.SourceFileSampleEnd;
                        this.currentblock = this.currentblock.Next;

                        if (this.currentblock != null)
                        {
                            sfile = this.currentblock.SourceFile;

                            if (remainder > 0 && ((this.currentblock.SourceFileSampleStart + remainder) < this.currentblock.SamplesCount))
                                sfile.CurrentSample = this.currentblock.SourceFileSampleStart + remainder;
                            else
                                sfile.CurrentSample = this.currentblock.SourceFileSampleStart;
                        }
                    }

                    viewpos++;
                }

                if (this.disposed)
                    return false;

                // The buffer is trimmed when the chain ends before it is filled.
                if (viewpos != sdata.Length)
                {
                    Int16[] newdata = new Int16[viewpos];
                    Array.Copy(sdata, 0, newdata, 0, viewpos);
                    this.viewdata = newdata;
                }
                else
                {
                    this.viewdata = sdata;
                }
            }

            this.showAllZoom = showAllZoom != null ? showAllZoom.GetValueOrDefault() : this.CalculateShowAllZoom(displaywidth);

            return this.viewdata.Length > 0;
        }

        public float CalculateShowAllZoom(int viewWidth)
        {
            if (this.viewdata == null)
                return AudioConversion.maxZoom;
            int samples = this.viewdata.Length;
            // Show-all zoom is samples per pixel, kept between 1 and 100.
            return Math.Max( Math.Min(((float)samples / (float)viewWidth), 100 ), 1);
        }

        /// <summary>
        /// Formats the size of the data into the appropriate format.
        /// </summary>
        /// <returns>
        /// String with the formatted description of the audio file properties.
        /// </returns>
        /// <param name="size">Size in bytes.</param>
        private string FormatDataSize(long size)
        {
            if (size <= 0)
                return "0";

            if (size >= 1073741824)
            {
                // Binary units: 1073741824 is 1024 cubed bytes.
                return string.Format("{0:########0.00} GB", size / 1024.0 / 1048576.0);
            }
            if (size >= 1048576)
            {
                return string.Format("{0:####0.00} MB", size / 1048576.0);
            }
            if (size >= 1024)
            {
                return string.Format("{0:####0.00} KB", size / 1024.0);
            }

            return string.Format("{0} bytes", size);
        }

        /// <summary>
        /// Overrides Object.ToString() to give misc. info about this object.
        /// </summary>
        /// <returns>Returns string representation of some properties of this
        /// class object.</returns>
        public override string ToString()
        {
            if (this.Valid == false)
            {
                return "Invalid wav file";
            }

            string text = string.Empty;
            text += "\n";
            text += string.Format("FileSize on disk: {0} bytes \n", this.FormatDataSize( this.FileSize ));
            text += string.Format("Channels: {0} \n", (this.Channels == 1) ? "Mono" : "Stereo");
            text += string.Format("Samples per second: {0} Hz\n", this.SamplesPerSecond);
            text += string.Format("Bits per sample: {0} \n", this.BitsPerSample);
            text += "\n";
            text += string.Format("Data size: {0} \n", this.FormatDataSize(this.DataSize ));
            text += string.Format("Number of samples: {0} \n\n", this.SamplesCount);
            text += string.Format("Duration: {0} \n", this.DurationAsString);
            return text;
        }

        # region Events in the NotifyProgress section

        public event ProgressEventHandler Progress;

        private void OnProgress(ProgressEventArgs e)
        {
            if (this.Progress != null)
                this.Progress(this, e);
        }

        public void NotifyProgress(object context, ProgressOperation operation, int upperBound, int current, string message, ProgressSpecified specified)
        {
            // Force 'info' argument to be specified when the message is non-blank.
            if (!string.IsNullOrWhiteSpace(message))
            {
                specified |= ProgressSpecified.Message;
            }

            this.OnProgress(new ProgressEventArgs(context, operation, specified, message, upperBound, current));
        }

        public void NotifyProgress(object context, string message)
        {
            this.NotifyProgress(context, ProgressOperation.Progress, 0, 0, message, ProgressSpecified.Message);
        }

        public void NotifyProgress(object context, int current)
        {
            this.NotifyProgress(context, ProgressOperation.Progress, 0, current, null, ProgressSpecified.Current);
        }

        # endregion
    }
}
