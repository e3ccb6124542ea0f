/*
 * Exposes shared preferences: a default video folder kept in registry settings with a fallback,
 * plus a file filter and error text read from resources.
 */
using System;
using System.IO;

namespace Zaldaren.Video.Design
{
    public static class Preferences
    {

        public static string DefaultVideoLocation
        {
            get
            {
                var location = RegistrySettings.DefaultVideoLocation;
                
                // If location is Empty or Not Exists
                if (String.IsNullOrEmpty(location) || Directory.Exists(location) == false)
                {
                    // Falls back to the user's Personal folder, so callers get an existing
                    // directory when nothing valid is stored.
                    return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                
                return location;
            }
            set
            {
                // Saved without checks; a bad path is caught only by the getter's existence test.
                RegistrySettings.DefaultVideoLocation = value;
            }
        }

        public static string VideoFileFilter
        {
            get { return Properties.Resources.VideoFileFilter; }
        }

        public static string VideoNotFound
        {
            get { return Properties.Resources.ERROR_VIDEO_NOT_FOUND; }
        }

    }
}
