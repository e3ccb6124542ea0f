/*
 * Finds packaged player frame archives (*.frame) on disk, unpacks each into its own temp folder
 * and keeps the loaded definitions in one shared list. GetFrames rescans on every call but loads
 * only files not already registered with a live folder, so repeated calls pick up new archives
 * without reloading old ones; FindFrameByName builds on it. Unload deletes every unpacked folder
 * and drops the list, so the next GetFrames unpacks everything again. All access to the list goes
 * through one lock, and since C# locks are reentrant the nested calls between these methods do not
 * deadlock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using static Zaldaren.Windows.Forms.Instances;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design.Publish.Player
{
    public static class PlayerFrameFactory
    {
        /// <summary>
        /// Guards _frames; every method that reads or changes the list takes it.
        /// </summary>
        private static readonly object SyncRoot = new();

        public static readonly string UserPath = Path.Combine(FileEnvironmentSettings.ChannelVersionedProductApplicationData, "Frames");

        /// <summary>
        /// Recomputed on each read: the Frames folder beside the entry assembly.
        /// </summary>
        public static string BuiltInPath
        {
            get { return Path.Combine(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()), "Frames"); }
        }

        /// <summary>
        /// Null until the first GetFrames call and again after Unload; holds at most one entry per
        /// frame name.
        /// </summary>
        private static List<IPlayerFrameDefinition> _frames;

        public static void Unload()
        {
            lock (SyncRoot)
            {
                // With nothing loaded there is nothing to release; an empty list is left in place
                // rather than set to null, which does not matter because GetFrames rescans either
                // way.
                if (_frames == null || (_frames != null && _frames.Count == 0)) return;
                foreach (IPlayerFrameDefinition playerFrame in _frames)
                {
                    // Each frame owns the temp folder its archive was unpacked into, so the folder
                    // goes away with the entry.
                    DirectoryUtils.TryDeleteDirectory(playerFrame.Folder);
                }
                _frames.Clear();
                // Setting null, not only clearing, makes the next GetFrames start from a fresh
                // list.
                _frames = null;
            }
        }

        public static IList<IPlayerFrameDefinition> GetFrames()
        {
            lock (SyncRoot)
            {
                if (_frames is null)
                {
                    _frames = new List<IPlayerFrameDefinition>();
                }
                // GetDirectoryName of BuiltInPath is the entry assembly's own folder, so the
                // search covers that folder and every subfolder beneath it, Frames included.
                DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(BuiltInPath));
                foreach (FileInfo fileInfo in directoryInfo.GetFiles("*.frame", SearchOption.AllDirectories))
                {
                    try
                    {
                        // An archive is skipped only if an entry with the same path exists and its
                        // unpacked folder is still on disk; a missing folder marks the entry as
                        // stale.
                        if (!ContainsFrameWithFileName(fileInfo.FullName))
                        {
                            // Drops any stale entry for this path so the reload below does not
                            // leave two entries for one file.
                            _frames.RemoveAll(frame => string.Compare(frame.Filename, fileInfo.FullName, StringComparison.OrdinalIgnoreCase) == 0);
                            IPlayerFrameDefinition playerFrameDefinition = InternalLoadFromFile(fileInfo.FullName);
                            // The first frame found with a given name wins, compared
                            // case-insensitively. A later file with the same name is dropped, and
                            // its unpacked folder is removed.
                            if (playerFrameDefinition != null && !ContainsFrame(playerFrameDefinition.Name))
                            {
                                _frames.Add(playerFrameDefinition);
                            }
                            else if (playerFrameDefinition != null)
                            {
                                DirectoryUtils.TryDeleteDirectory(playerFrameDefinition.Folder);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Loggers.Player.LogCritical(ex, "Failed to register player frame from file {FileName}", fileInfo.FullName);
                    }
                }
                // Returns the shared list itself, not a copy, so later GetFrames or Unload calls
                // change what callers hold.
                return _frames;
            }
        }

        private static bool ContainsFrame(string name)
        {
            lock (SyncRoot)
            {
                // The match ignores case, so "Classic" and "classic" count as the same frame.
                return _frames != null && _frames.Any(frame => string.Compare(frame.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
            }
        }

        private static bool ContainsFrameWithFileName(string filename)
        {
            lock (SyncRoot)
            {
                return _frames != null && _frames.Any(frame => string.Compare(frame.Filename, filename, StringComparison.OrdinalIgnoreCase) == 0 && Directory.Exists(frame.Folder));
            }
        }

        /// <summary>
        /// Unpacks the archive into a fresh temp folder and reads frame_def.xml from it. It returns
        /// null on any failure, and the unpacked folder is then deleted.
        /// </summary>
        private static IPlayerFrameDefinition InternalLoadFromFile(string fileName)
        {
            string folder = null;
            try
            {
                // Every load gets a new temp folder, so loading the same archive twice gives two
                // separate folders.
                folder = PathHelper.GetTempFolder().FullName;
                Zip.UnZipFiles(fileName, folder);

                var playerFrameDefinition = PlayerFrameDefinition.LoadFromFile(Path.Combine(folder, "frame_def.xml"));
                if (playerFrameDefinition != null)
                {
                    playerFrameDefinition.Filename = fileName;
                    // The name always comes from the archive's file name, e.g.
                    // ...\Frames\Modern.frame gives "Modern", and that name is the key for
                    // duplicate checks and lookups.
                    playerFrameDefinition.Name = Path.GetFileNameWithoutExtension(fileName);
                    playerFrameDefinition.Folder = folder;
                }
                else
                {
                    DirectoryUtils.TryDeleteDirectory(folder);
                }
                return playerFrameDefinition;
            }
            catch (Exception ex)
            {
                Loggers.Player.LogCritical(ex, "Failed to load player frame from file {FileName}", fileName);
                // folder is still null when getting the temp folder itself failed, and then there
                // is nothing to delete.
                if (folder != null)
                {
                    DirectoryUtils.TryDeleteDirectory(folder);
                }
            }
            return null;
        }

        /// <summary>
        /// Rescans through GetFrames, then matches the name ignoring case. With frames "Classic"
        /// and "Modern", "modern" returns Modern and "Missing" falls back to Classic; null comes
        /// back only when no frame is loaded at all.
        /// </summary>
        public static IPlayerFrameDefinition FindFrameByName(string name)
        {
            lock (SyncRoot)
            {
                IList<IPlayerFrameDefinition> frames = GetFrames();
                IPlayerFrameDefinition frame = frames.FirstOrDefault(candidate => string.Compare(candidate.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
                if (frame is not null)
                {
                    return frame;
                }
                if (frames != null && frames.Count > 0)
                {
                    return frames[0];
                }
            }
            return null;
        }
    }
}
