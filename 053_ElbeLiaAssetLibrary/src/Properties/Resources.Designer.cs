namespace ElbeLia.AssetLibrary.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ElbeLia.AssetLibrary.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddCaptionCommandText {
            get {
                return ResourceManager.GetString("AddCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string DeleteCaptionCommandText {
            get {
                return ResourceManager.GetString("DeleteCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string ElapsedTimeFormat {
            get {
                return ResourceManager.GetString("ElapsedTimeFormat", resourceCulture);
            }
        }
        
        internal static string EditCaptionCommandText {
            get {
                return ResourceManager.GetString("EditCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string ExportCaptionCommandText {
            get {
                return ResourceManager.GetString("ExportCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string ImportCaptionCommandText {
            get {
                return ResourceManager.GetString("ImportCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string CurrentSceneScopeItemText {
            get {
                return ResourceManager.GetString("CurrentSceneScopeItemText", resourceCulture);
            }
        }
        
        internal static string CurrentSlideScopeItemText {
            get {
                return ResourceManager.GetString("CurrentSlideScopeItemText", resourceCulture);
            }
        }
        
        internal static string ChangeCharacter {
            get {
                return ResourceManager.GetString("ChangeCharacter", resourceCulture);
            }
        }
        
        internal static string CharacterTypeIllustrated {
            get {
                return ResourceManager.GetString("CharacterTypeIllustrated", resourceCulture);
            }
        }
        
        internal static string CharacterTypeModern {
            get {
                return ResourceManager.GetString("CharacterTypeModern", resourceCulture);
            }
        }
        
        internal static string CharacterTypePhotographic {
            get {
                return ResourceManager.GetString("CharacterTypePhotographic", resourceCulture);
            }
        }
        
        internal static string ExportSelectedItemTitle {
            get {
                return ResourceManager.GetString("ExportSelectedItemTitle", resourceCulture);
            }
        }

        internal static string AddAudioClipButtonText {
            get {
                return ResourceManager.GetString("AddAudioClipButtonText", resourceCulture);
            }
        }

        internal static string AddCharacterButtonText {
            get {
                return ResourceManager.GetString("AddCharacterButtonText", resourceCulture);
            }
        }

        internal static string AddImageButtonText {
            get {
                return ResourceManager.GetString("AddImageButtonText", resourceCulture);
            }
        }

        internal static string AddVideoButtonText {
            get {
                return ResourceManager.GetString("AddVideoButtonText", resourceCulture);
            }
        }

        internal static string ClearSearchResultsButtonText {
            get {
                return ResourceManager.GetString("ClearSearchResultsButtonText", resourceCulture);
            }
        }

        internal static string NoAudioInProject {
            get {
                return ResourceManager.GetString("NoAudioInProject", resourceCulture);
            }
        }

        internal static string NoAudioInQuestionBank {
            get {
                return ResourceManager.GetString("NoAudioInQuestionBank", resourceCulture);
            }
        }

        internal static string NoAudioInScene {
            get {
                return ResourceManager.GetString("NoAudioInScene", resourceCulture);
            }
        }

        internal static string NoAudioInSlide {
            get {
                return ResourceManager.GetString("NoAudioInSlide", resourceCulture);
            }
        }

        internal static string NoAudioSearchResults {
            get {
                return ResourceManager.GetString("NoAudioSearchResults", resourceCulture);
            }
        }

        internal static string NoCharacterSearchResults {
            get {
                return ResourceManager.GetString("NoCharacterSearchResults", resourceCulture);
            }
        }

        internal static string NoCharactersInProject {
            get {
                return ResourceManager.GetString("NoCharactersInProject", resourceCulture);
            }
        }

        internal static string NoCharactersInQuestionBank {
            get {
                return ResourceManager.GetString("NoCharactersInQuestionBank", resourceCulture);
            }
        }

        internal static string NoCharactersInScene {
            get {
                return ResourceManager.GetString("NoCharactersInScene", resourceCulture);
            }
        }

        internal static string NoCharactersInSlide {
            get {
                return ResourceManager.GetString("NoCharactersInSlide", resourceCulture);
            }
        }

        internal static string NoImageSearchResults {
            get {
                return ResourceManager.GetString("NoImageSearchResults", resourceCulture);
            }
        }

        internal static string NoImagesInProject {
            get {
                return ResourceManager.GetString("NoImagesInProject", resourceCulture);
            }
        }

        internal static string NoImagesInQuestionBank {
            get {
                return ResourceManager.GetString("NoImagesInQuestionBank", resourceCulture);
            }
        }

        internal static string NoImagesInScene {
            get {
                return ResourceManager.GetString("NoImagesInScene", resourceCulture);
            }
        }

        internal static string NoImagesInSlide {
            get {
                return ResourceManager.GetString("NoImagesInSlide", resourceCulture);
            }
        }

        internal static string NoVideoInProject {
            get {
                return ResourceManager.GetString("NoVideoInProject", resourceCulture);
            }
        }

        internal static string NoVideoInQuestionBank {
            get {
                return ResourceManager.GetString("NoVideoInQuestionBank", resourceCulture);
            }
        }

        internal static string NoVideoInScene {
            get {
                return ResourceManager.GetString("NoVideoInScene", resourceCulture);
            }
        }

        internal static string NoVideoInSlide {
            get {
                return ResourceManager.GetString("NoVideoInSlide", resourceCulture);
            }
        }

        internal static string NoVideoSearchResults {
            get {
                return ResourceManager.GetString("NoVideoSearchResults", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Audio {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Audio", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Characters {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Characters", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Picture {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Picture", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Video {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Video", resourceCulture);
            }
        }
    }
}
