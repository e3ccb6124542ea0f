namespace Zaldaren.Common.Video.Encoding.UI
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Xml;

    using Zaldaren;
    using Zaldaren.Design;
    using AssemblySettings = Zaldaren.Video.AssemblySettings;

    using Microsoft.Win32;

    /// <summary>
    /// This class is used to save settings from the publish form and retrieve
    /// them for the video player if needed.  This allows videos to be
    /// republished later using the same package when a project is being
    /// maintainedand they want to republish the videos for the learning
    /// objects.
    /// </summary>
    public class VideoSettings
    {
        // registry string for the location of the recent files with settings
        private string registryPath;
        // the folder the settings should be saved to
        private string settingsFilePath;
        // list of file locations
        private ArrayList videoFileLocations;
        // list of settings file locations
        private ArrayList settingsFileLocations;

        // setup constants
        private static readonly int DefaultRememberCount = 1000;
        /// <summary>
        /// Value names in the registry are this prefix followed by a slot number counting up from
        /// 0, paired with the setting prefix of the same number.
        /// </summary>
        private static readonly string VideoFileKeyName = "VideoFileName";
        private static readonly string SettingFileKeyName = "SettingFileName";
        
        // file location remember count
        private int rememberCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoSettings"/> class.
        /// </summary>
        /// <param name="appName">
        /// name of the application
        /// </param>
        /// <param name="appVersionMajor">
        /// major version of the application
        /// </param>
        /// <param name="appVersionMinor">
        /// minor version of the application
        /// </param>
        public VideoSettings(string appName, int appVersionMajor, int appVersionMinor)
        {
            // Parsing uses the invariant culture, so the configured count is read the same way on
            // any locale.
            try
            {
                // A missing, non-numeric or unreadable config entry throws, and the catch falls
                // back to the default of 1000.
                rememberCount = int.Parse(AssemblySettings.GetConfig()["VideoSettingsRememberCount"].ToString(), CultureInfo.InvariantCulture);
            }
            catch
            {
                rememberCount = DefaultRememberCount;
            }

            // get the registry location where the settings locations are kept
            registryPath = string.Format(CultureInfo.InvariantCulture, @"Software\Zaldaren\{0}\{1}.{2}\VideoSettings", appName.ToLower(), appVersionMajor, appVersionMinor);
            
            // get the location where the settings should be saved
            settingsFilePath = Path.Combine(Workspace.ApplicationData, string.Format(CultureInfo.InvariantCulture, @"{0}\{1}.{2}\VideoSettings", appName.ToLower(), appVersionMajor, appVersionMinor));

            // see if the directory exists
            if (!Directory.Exists(settingsFilePath))
            {
                // create the directory
                Directory.CreateDirectory(settingsFilePath);
            }

            // create the array lists
            videoFileLocations = new ArrayList();
            // Both lists are kept in step: entry i of the video list belongs to entry i of the
            // settings list, and every add, insert and removal must touch both.
            settingsFileLocations = new ArrayList();

            // load the registry
            LoadRegistry();
        }

        /// <summary>
        /// This method will load the registry that will give the location of 
        /// the settings file.
        /// </summary>
        private void LoadRegistry()
        {
            // Any registry or file error is swallowed, which leaves the lists holding whatever was
            // read before the failure.
            try
            {
                // clear out the data
                videoFileLocations.Clear();
                // Both lists are cleared before reading, so a reload replaces what was in memory
                // instead of appending to it.
                settingsFileLocations.Clear();

                // get the registry key for the settings locations
                RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath);

                // make sure there is info within the registry
                if (key != null)
                {
                    // there should be the same number of values as there are keys
                    // divided by 2
                    int total = key.ValueCount / 2;

                    // loop through all of the registry items
                    for (int i = 0; i < total; i++)
                    {
                        // get the key name for this video file location
                        string keyNameVideo = VideoFileKeyName + i.ToString();
                        // Both names use the same slot number, so a video path and its settings
                        // file path are read back as a pair.
                        string keyNameSetting = SettingFileKeyName + i.ToString();

                        // get the values of the 2 keys
                        string videoFileLocation = (string)key.GetValue(keyNameVideo, string.Empty);
                        // A value that is absent reads as the empty string and the slot is skipped
                        // by the check below.
                        string settingsLocation = (string)key.GetValue(keyNameSetting, string.Empty);

                        // A pair is kept only when both paths are present and the settings file
                        // still exists, so deleted files drop out of the list on load.
                        if (!string.IsNullOrEmpty(videoFileLocation) && !string.IsNullOrEmpty(settingsLocation))
                        {
                            // make sure the setting exist
                            if (File.Exists(settingsLocation))
                            {
                                // add the file information to the array
                                videoFileLocations.Add(videoFileLocation);
                                settingsFileLocations.Add(settingsLocation);
                            }
                        } // end if there was a settings file
                    } // end for each registry item

                    // close the key
                    key.Close();
                } // end if there is any info
            }
            catch (Exception)
            {
            }
        } // end of method LoadRegistry

        /// <summary>
        /// This method updates the registry that will store the settings file
        /// locations.
        /// </summary>
        private void UpdateRegistry()
        {
            try
            {
                // update the registry for the recent folders
                RegistryKey key = Registry.CurrentUser.CreateSubKey(registryPath);

                // Old values are wiped before writing so that no slot from a longer earlier list
                // is left behind.
                if (key != null)
                {
                    // first clear out the old entires
                    ClearRegistry();

                    // number of entries written so far
                    int saved = 0;

                    // loop through all the recent folders
                    for (int files = 0; files < videoFileLocations.Count; files++)
                    {
                        // make sure the setting file exist
                        if (!string.IsNullOrEmpty((string)settingsFileLocations[files]) &&  File.Exists((string)settingsFileLocations[files]))
                        {
                            // get the keyname that holds the folder location
                            string keyNameVideo = VideoFileKeyName + saved.ToString();
                            // Slot numbers come from the count written so far, not the list index,
                            // so skipped entries leave no gaps and the load loop, which stops at
                            // half the value count, still reaches every pair.
                            string keyNameSetting = SettingFileKeyName + saved.ToString();

                            // Example: if the settings file at list index 1 is gone, index 2 is
                            // written to slot 1.
                            key.SetValue(keyNameVideo, ((string)videoFileLocations[files]));
                            key.SetValue(keyNameSetting, ((string)settingsFileLocations[files]));
                            saved++;
                        } // end if
                    } // end for each folder

                    // close the key
                    key.Close();
                } // end if key
            } // end try
            catch (Exception ex)
            {
                // Failures are only traced, so Save never throws to the caller.
                Trace.WriteLine("Updating Registry failed: " + ex.Message);
            } // end catch
        } // end method UpdateRegistry

        /// <summary>
        /// This method will clear out the registry.
        /// </summary>
        private void ClearRegistry()
        {
            try
            {
                // update the registry for the recent folders
                RegistryKey key = Registry.CurrentUser.CreateSubKey(registryPath);

                // Every value under the key is deleted, including any not written by this class.
                if (key != null)
                {
                    // get all the values from the registry
                    string[] valueNames = key.GetValueNames();

                    // loop through and delete them all
                    for (int i = 0; i < valueNames.Length; i++)
                    {
                        // delete the value
                        key.DeleteValue(valueNames[i]);
                    } // end for each value name

                    // close the key
                    key.Close();
                } // end if key
            } // end try
            catch (Exception ex)
            {
                // Failures are only traced, so callers go on as if the registry were cleared.
                Trace.WriteLine("Clearing Registry failed: " + ex.Message);
            } // end catch
        } // end method ClearRegistry

        /// <summary>
        /// This method will return the index of the video file location.
        /// -1 will be returned if the item is not in the collection.
        /// </summary>
        /// <param name="videoFileLocation">
        /// String on the location of the video file
        /// </param>
        /// <returns>
        /// Integer on the index of the item in the list.
        /// </returns>
        private int GetIndex(string videoFileLocation)
        {
            int i = 0;

            // loop through the list
            IEnumerator enumerator = videoFileLocations.GetEnumerator();
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                // Matching is an exact, case-sensitive string compare, so the same file given with
                // different casing or path form gets its own entry.
                if (((string)enumerator.Current) == videoFileLocation)
                {
                    return i;
                } // end if equal

                // update the index
                i++;
            } // end for files

            // -1 signals that the video has no entry in the list.
            return -1;
        } // end method GetIndex

        /// <summary>
        /// This method will save whatever elements are currently in the collection
        /// for video file locations and settings locations.
        /// </summary>
        public void Save()
        {
            // update the registry
            UpdateRegistry();
        }

        /// <summary>
        /// This method will clear out all the files.
        /// </summary>
        public void Clear()
        {
            // Any error while deleting, even in the middle, is swallowed and the remaining steps
            // are skipped.
            try
            {
                // loop through the settings files
                IEnumerator enumerator = settingsFileLocations.GetEnumerator();
                enumerator.Reset();
                while (enumerator.MoveNext())
                {
                    string settingsLocation = (string)enumerator.Current;

                    // remove the file
                    File.Delete(settingsLocation);
                } // end while

                // clear out the lists
                videoFileLocations.Clear();
                settingsFileLocations.Clear();

                // The registry is wiped here at once instead of waiting for Save.
                ClearRegistry();

                // Reloading after the wipe leaves the lists matching what the registry now holds.
                LoadRegistry();
            }
            catch
            {
            }
        } // end method Clear

        /// <summary>
        /// Load the video settings for the video file.
        /// </summary>
        /// <param name="videoFileLocation">
        /// String on the location of the video file
        /// </param>
        /// <returns>
        /// Encoding package with the settings.
        /// </returns>
        public EncodingPackage LoadSettings(string videoFileLocation)
        {
            // Stays null when the video has no saved entry, so callers must check for null.
            EncodingPackage package = null;

            // get the index of the item in the list
            int index = GetIndex(videoFileLocation);

            // make sure the index is not negative
            if (index >= 0)
            {
                // get the location of the settings file
                string settingsFileLocation = (string)settingsFileLocations[index];

                // load the settings from the xml
                // The reader is closed whether Load returns or throws.
                using (XmlReader reader = XmlReader.Create(settingsFileLocation))
                {
                    package = EncodingPackage.Load(reader);
                }
            } // end if index

            return package;
        } // end method LoadSettings

        /// <summary>
        /// Save the settings to the library for the encoing package.
        /// </summary>
        /// <param name="videoFileLocation">
        /// String on the location of the video file
        /// </param>
        /// <param name="package">
        /// Encoding package to save for the video file location
        /// </param>
        public void SaveSettings(string videoFileLocation, EncodingPackage package)
        {
            // get the index of the item in the list
            int index = GetIndex(videoFileLocation);

            // Changes to the lists here stay in memory until Save writes them to the registry.
            string settingsFileLocation = null;            
            // check to see if there was an existing
            if (index >= 0)
            {
                // get the location of the settings file
                settingsFileLocation = (string)settingsFileLocations[index];
            }
            else
            {
                // see if we need to clear out the one
                if (videoFileLocations.Count == rememberCount)
                {
                    // remove the file
                    File.Delete((string)settingsFileLocations[rememberCount - 1]);

                    // reduce the array list by one
                    videoFileLocations.RemoveAt(rememberCount - 1);
                    settingsFileLocations.RemoveAt(rememberCount - 1);
                } // end if we hit the remember count

                // A new GUID file name is made for each new video, so two videos never share a
                // settings file.
                settingsFileLocation = GetNewSettingsFileName();

                // insert into the array list
                videoFileLocations.Insert(0, videoFileLocation);
                // New entries go to the front, which keeps the lists ordered newest first for the
                // removal above.
                settingsFileLocations.Insert(0, settingsFileLocation);
            }
            
            // save the encoding package to the file
            XmlWriter writer = XmlWriter.Create(settingsFileLocation);
            // An existing entry's file is overwritten in place and its place in the list does not
            // change.
            EncodingPackage.Save(package, writer);
            writer.Close();
        } // end method SaveSettings

        /// <summary>
        /// This method will return a new settings file name.
        /// </summary>
        /// <returns>
        /// Unique file name in the users application path for the settings files
        /// </returns>
        private string GetNewSettingsFileName()
        {
            // return the full path of the file
            return Path.Combine(settingsFilePath, Guid.NewGuid().ToString() + ".xml");
        }

        /// <summary>
        /// Delete the settings for this video that have been perviously saved.
        /// </summary>
        /// <param name="videoFileLocation">
        /// String on the location of the video file
        /// </param>
        public void Delete(string videoFileLocation)
        {
        } // end method Delete
    }
}
