/*
 * Wraps an FBRecorder so callers can list sound devices and their sources, choose which source is
 * recorded and read volume ranges and values, with each call moved to the main thread and
 * serialized by a lock. The isSoundRecorderQuery flag is fixed at construction. It enables the
 * sound-input query at once and makes the speaker volume getters read the PC-sounds-plus-mic
 * values instead of the plain sound input ones. Devices and sources both come from walking indexes
 * 0 to VistaSoundSourcesCount − 1 and reading each source with GetVistaSoundSource. Devices are
 * then deduplicated, and sources are filtered by device name. The three source-setting methods
 * turn EnableSoundInputQuery off while they change settings and back on afterwards, and a null
 * source only turns recording off.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Capture.Model;
using BBFlashBackRecorder;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Capture.Adapter
{
    internal sealed class SoundRecorder : ISoundRecorder, IVolumeProvider
    {
        /// <summary>
        /// True when built by SoundRecorderQueryAdapter, false when built by SoundRecorderAdapter.
        /// </summary>
        private readonly bool isSoundRecorderQuery;
        private readonly JoinableTaskFactory jtf;
        private readonly FBRecorder recorder;
        private readonly object guard = new object();

        internal SoundRecorder(bool isSoundRecorderQuery, JoinableTaskFactory jtf)
        {
            this.isSoundRecorderQuery = isSoundRecorderQuery;
            this.jtf = jtf;

            this.recorder = new FBRecorderClass();
            if (isSoundRecorderQuery)
            {
                // Otherwise the flag keeps whatever default the recorder object starts with.
                this.recorder.EnableSoundInputQuery = true;
            }

            FloatingPointUnit.Reset();
        }

        /// <summary>
        /// The source at index 0 is taken as the default one.
        /// </summary>
        public async Task<SoundSource> GetDefaultSoundSourceAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                var default_source = CreateSoundSource(this.recorder, 0);
                FloatingPointUnit.Reset();
                return default_source;
            }
        }

        /// <summary>
        /// In query mode the speaker range comes from the combined PC-sounds-and-mic input;
        /// otherwise it is the same value as the mic range.
        /// </summary>
        public async Task<int> GetMaxSpeakerVolumeAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                return this.isSoundRecorderQuery
                    ? this.recorder.PCSoundsMicSoundInputMaximum
                    : this.recorder.SoundInputMaximum;
            }
        }

        public async Task<int> GetCurrentSpeakerVolumeAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                return this.isSoundRecorderQuery
                    ? this.recorder.PCSoundsMicSoundInputValue
                    : this.recorder.SoundInputValue;
            }
        }

        /// <summary>
        /// The mic getters read the plain sound input in both modes.
        /// </summary>
        public async Task<int> GetMaxMicVolumeAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                return this.recorder.SoundInputMaximum;
            }
        }

        public async Task<int> GetCurrentMicVolumeAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                return this.recorder.SoundInputValue;
            }
        }

        public async Task<List<SoundDevice>> GetSoundDevicesAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                var soundDevices = GetSoundDevices(this.recorder);
                FloatingPointUnit.Reset();
                return soundDevices;
            }
        }

        public async Task<List<SoundSource>> GetSoundSourcesAsync(SoundDevice device)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                var soundSources = GetSoundSources(this.recorder, device);
                FloatingPointUnit.Reset();
                return soundSources;
            }
        }

        /// <summary>
        /// A non-null source is recorded on its own wave ID, and both speaker and mic volumes are
        /// set to 80% of their range; a null source leaves every other setting as it was.
        /// </summary>
        public async Task SetSoundSourceAsync(SoundSource source)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                if (source == null)
                {
                    this.recorder.RecordSound = false;
                }
                else
                {
                    this.recorder.RecordSound = true;
                    this.recorder.EnableSoundInputQuery = false;
                    this.recorder.VistaSoundSource = source.VistaSourceWaveID;
                    SetVolumeLevelsVista(this.recorder, source.VistaSourceWaveID);
                    // The query flag ends up on even in non-query mode, where the constructor left
                    // it untouched.
                    this.recorder.EnableSoundInputQuery = true;
                }

                FloatingPointUnit.Reset();
            }
        }

        /// <summary>
        /// Records one source only (dual sources off) and leaves the volumes unchanged.
        /// </summary>
        public async Task ConfigureAsMicAsync(SoundSource source)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                if (source == null)
                {
                    this.recorder.RecordSound = false;
                }
                else
                {
                    this.recorder.RecordSound = true;
                    this.recorder.EnableSoundInputQuery = false;
                    this.recorder.VistaRecordDualSources = false;
                    this.recorder.VistaSoundSource = source.VistaSourceWaveID;
                    this.recorder.EnableSoundInputQuery = true;
                }

                FloatingPointUnit.Reset();
            }
        }

        /// <summary>
        /// Turns dual-source recording on and sets the source's full name before its wave ID.
        /// </summary>
        public async Task ConfigureAsSpeakerAsync(SoundSource source)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                if (source == null)
                {
                    this.recorder.RecordSound = false;
                }
                else
                {
                    this.recorder.RecordSound = true;
                    this.recorder.EnableSoundInputQuery = false;
                    this.recorder.VistaRecordDualSources = true;
                    this.recorder.VistaSoundSourceName = source.VistaSourceFullName;
                    this.recorder.VistaSoundSource = source.VistaSourceWaveID;
                    this.recorder.EnableSoundInputQuery = true;
                }

                FloatingPointUnit.Reset();
            }
        }

        /// <summary>
        /// Reads one source's names, microphone flag and wave ID at the given index into a
        /// SoundSource.
        /// </summary>
        private static SoundSource CreateSoundSource(FBRecorder recorder, int index)
        {
            recorder.GetVistaSoundSource(
                index,
                out var vista_source_recorder_name,
                out var vista_source_full_name,
                out var vista_os_source_name,
                out var vista_is_microphone,
                out var vista_wave_id);
            return new SoundSource(
                index,
                vista_source_recorder_name,
                vista_source_full_name,
                vista_os_source_name,
                vista_is_microphone,
                vista_wave_id);
        }

        /// <summary>
        /// Sets each level to minimum + round((maximum − minimum) × 0.8); with minimum 10 and
        /// maximum 110 the range 100 becomes 80 and the level is set to 90.
        /// </summary>
        internal static void SetVolumeLevelsVista(FBRecorder recorder, int vistaMicrophoneId)
        {
            // set the speaker volume
            recorder.GetVistaSoundVolumeValue(
                -1,
                out var volume_value,
                out var volume_minimum,
                out var volume_maximum);
            var v1 = volume_maximum - volume_minimum;
            // The product is a float; for a range of 100, 100 × 0.8f is rounded to 80.0f before
            // Math.Round, giving exactly 80.
            v1 = (int)Math.Round((double)(v1 * 0.8f));
            recorder.SetVistaSoundVolumeValue(-1, volume_minimum + v1);

            // set the microphone volume
            recorder.GetVistaSoundVolumeValue(
                vistaMicrophoneId,
                out volume_value,
                out volume_minimum,
                out volume_maximum);
            v1 = volume_maximum - volume_minimum;
            v1 = (int)Math.Round((double)(v1 * 0.8f));
            recorder.SetVistaSoundVolumeValue(vistaMicrophoneId, volume_minimum + v1);
        }

        /// <summary>
        /// One entry per distinct device, in order of first appearance among the sources; several
        /// sources on the same device share a device name.
        /// </summary>
        private static List<SoundDevice> GetSoundDevices(FBRecorder recorder)
        {
            var soundDevices = new List<SoundDevice>();
            var count = recorder.VistaSoundSourcesCount;
            for (var index = 0; index < count; index++)
            {
                var source = CreateSoundSource(recorder, index);
                // The return value of the lookup is ignored; only the out device ID is used.
                recorder.GetSoundDeviceByName(source.DeviceName, out var deviceId);
                var device = new SoundDevice { ID = deviceId, Name = source.DeviceName };
                // Whether two entries count as duplicates depends on SoundDevice's equality, since
                // List.Contains uses Equals.
                if (!soundDevices.Contains(device))
                {
                    soundDevices.Add(device);
                }
            }

            return soundDevices;
        }

        /// <summary>
        /// Returns an empty list when no source's device name matches.
        /// </summary>
        private static List<SoundSource> GetSoundSources(FBRecorder recorder, SoundDevice device)
        {
            var soundSources = new List<SoundSource>();
            var count = recorder.VistaSoundSourcesCount;
            for (var index = 0; index < count; index++)
            {
                var source = CreateSoundSource(recorder, index);
                // String == compares ordinally and is case-sensitive.
                if (source.DeviceName == device.Name)
                {
                    soundSources.Add(source);
                }
            }

            return soundSources;
        }
    }
}
