namespace Zaldaren.Resources.Properties {
    public partial class Resources {

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string AndVideoDotDotDot {
            get {
                return ResourceManager.GetString("AndVideoDotDotDot", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InsertVideo {
            get {
                return ResourceManager.GetString("InsertVideo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewVideoToolTip {
            get {
                return ResourceManager.GetString("NewVideoToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string RecordMovieToolTip {
            get {
                return ResourceManager.GetString("RecordMovieToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string RecordWebCam {
            get {
                return ResourceManager.GetString("RecordWebCam", resourceCulture);
            }
        }
    }
}
