namespace Zaldaren.Design.Properties {
    // The strings of 042's resources that only the triggers (076) read: the rest of the partial
    // class stands in 042_ZaldarenDesign/src/Properties.
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewEmphasisAnimation {
            get {
                return ResourceManager.GetString("NewEmphasisAnimation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewVariableEllipsis {
            get {
                return ResourceManager.GetString("NewVariableEllipsis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NextSlide {
            get {
                return ResourceManager.GetString("NextSlide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NextSpaceScene {
            get {
                return ResourceManager.GetString("NextSpaceScene", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Object {
            get {
                return ResourceManager.GetString("Object", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Objects {
            get {
                return ResourceManager.GetString("Objects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OperatorEqualTo {
            get {
                return ResourceManager.GetString("OperatorEqualTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OperatorEqualToIgnoreCase {
            get {
                return ResourceManager.GetString("OperatorEqualToIgnoreCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OperatorGreaterThan {
            get {
                return ResourceManager.GetString("OperatorGreaterThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OperatorGreaterThanOrEqual {
            get {
                return ResourceManager.GetString("OperatorGreaterThanOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OperatorLessThan {
            get {
                return ResourceManager.GetString("OperatorLessThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OperatorLessThanOrEqual {
            get {
                return ResourceManager.GetString("OperatorLessThanOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OperatorNotEqual {
            get {
                return ResourceManager.GetString("OperatorNotEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OperatorNotEqualIgnoreCase {
            get {
                return ResourceManager.GetString("OperatorNotEqualIgnoreCase", resourceCulture);
            }
        }
    }
}
