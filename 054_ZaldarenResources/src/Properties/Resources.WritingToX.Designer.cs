namespace Zaldaren.Resources.Properties {
    public partial class Resources {
        
        public static string WritingSlideXofY {
            get {
                return ResourceManager.GetString("WritingSlideXofY", resourceCulture);
            }
        }
        
        public static string WrongFlashVersionXX {
            get {
                return ResourceManager.GetString("WrongFlashVersionXX", resourceCulture);
            }
        }
        
        public static string WrongProduct {
            get {
                return ResourceManager.GetString("WrongProduct", resourceCulture);
            }
        }
        
        public static string XCannotBeCut {
            get {
                return ResourceManager.GetString("XCannotBeCut", resourceCulture);
            }
        }
        
        public static string XCannotBeDeleted {
            get {
                return ResourceManager.GetString("XCannotBeDeleted", resourceCulture);
            }
        }
        
        public static string XCantBeCopied {
            get {
                return ResourceManager.GetString("XCantBeCopied", resourceCulture);
            }
        }
        
        public static string XCantReadFileNotSupported {
            get {
                return ResourceManager.GetString("XCantReadFileNotSupported", resourceCulture);
            }
        }
        
        public static string XHours {
            get {
                return ResourceManager.GetString("XHours", resourceCulture);
            }
        }
        
        public static string XLoadingXColon {
            get {
                return ResourceManager.GetString("XLoadingXColon", resourceCulture);
            }
        }
        
        public static string XMinutes {
            get {
                return ResourceManager.GetString("XMinutes", resourceCulture);
            }
        }
        
        public static string XPlayerPropertiesPreviewY {
            get {
                return ResourceManager.GetString("XPlayerPropertiesPreviewY", resourceCulture);
            }
        }
        
        public static string XPublishSuccess {
            get {
                return ResourceManager.GetString("XPublishSuccess", resourceCulture);
            }
        }
        
        public static string XReadonlyPresentation {
            get {
                return ResourceManager.GetString("XReadonlyPresentation", resourceCulture);
            }
        }
        
        public static string XSavingXColon {
            get {
                return ResourceManager.GetString("XSavingXColon", resourceCulture);
            }
        }
        
        public static string XSeconds {
            get {
                return ResourceManager.GetString("XSeconds", resourceCulture);
            }
        }
        
        public static string ZoomFitProjectShortcutToolTip {
            get {
                return ResourceManager.GetString("ZoomFitProjectShortcutToolTip", resourceCulture);
            }
        }
        
        public static string ZoomFitSlideShortcutToolTip {
            get {
                return ResourceManager.GetString("ZoomFitSlideShortcutToolTip", resourceCulture);
            }
        }
        
        public static string ZoomPictureToolTip {
            get {
                return ResourceManager.GetString("ZoomPictureToolTip", resourceCulture);
            }
        }
        
        public static string SettingModernTextName {
            get {
                return ResourceManager.GetString("SettingModernTextName", resourceCulture);
            }
        }
        
        public static string SettingModernTextDescription {
            get {
                return ResourceManager.GetString("SettingModernTextDescription", resourceCulture);
            }
        }
        
        public static string SettingEnhancedTranslationName {
            get {
                return ResourceManager.GetString("SettingEnhancedTranslationName", resourceCulture);
            }
        }
        
        public static string SettingEnhancedTranslationDescription {
            get {
                return ResourceManager.GetString("SettingEnhancedTranslationDescription", resourceCulture);
            }
        }
    }
}
