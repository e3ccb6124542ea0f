/*
 * Maps a Product value to its product family, its executable process name and an app path name
 * built from channel and architecture. GetAppPath relies on GetProductFamily to choose the numeric
 * suffix, so an undefined Product throws there. GetProcessName and GetProductFamily each throw
 * ArgumentOutOfRangeException for values they don't list.
 */
using System;
using System.Runtime.InteropServices;
using Zaldaren.Model;

namespace Zaldaren
{
    public static class ProductExtensions
    {
        /// <summary>
        /// GetAppPath returns this for DesktopApp in ordinary runs, in place of an executable name.
        /// </summary>
        private const string LandaraAppPathName = "Landara";
        private const string PresenterProcessName = "Zaldaren.Presenter.exe";
        private const string DesktopAppProcessName = "Zaldaren 360 Desktop App.exe";
        private const string DesktopServiceProcessName = "Zaldaren 360 Desktop Service.exe";
        private const string StorylineDesktopServiceProcessName = "Storyline 360 Desktop Service.exe";
        private const string InstallerServiceProcessName = "Zaldaren 360 Installer Service.exe";
        private const string StorylineInstallerServiceProcessName = "Storyline 360 Installer Service.exe";
        private const string ClosedCaptionsEditorProcessName = "Zaldaren.ClosedCaptionsEditor.exe";
        private const string PublishToMp4ProcessName = "Zaldaren.PublishToMp4.exe";
        private const string ScreenRecorderProcessName = "Zaldaren 360 Screen Recorder.exe";

        /// <summary>
        /// App paths for Product.Studio are built from this product's name instead.
        /// </summary>
        private const Product DefaultStudioProduct = Product.Presenter;

        public static ProductFamily GetProductFamily(this Product product)
        {
            // Every listed case returns; an enum value not listed falls to the default and throws.
            switch (product)
            {
                case Product.Presenter:
                case Product.Quizmaker:
                case Product.Engage:
                case Product.Studio:
                    return ProductFamily.Studio;

                case Product.DesktopApp:
                case Product.DesktopService:
                case Product.InstallerService:
                case Product.CharacterPackager:
                case Product.TemplatePackager:
                case Product.ClosedCaptionsEditor:
                case Product.PublishToMp4:
                    return ProductFamily.Landara;

                case Product.Peek:
                    return ProductFamily.Peek;

                case Product.Replay:
                    return ProductFamily.Replay;

                case Product.Storyline:
                case Product.StorylineInstallerService:
                case Product.StorylineDesktopService:
                case Product.ScreenRecorder:
                    return ProductFamily.Storyline;

                case Product.Unknown:
                    return ProductFamily.Unknown;

                default:
                    throw new ArgumentOutOfRangeException(nameof(product));
            }
        }

        public static string GetProcessName(this Product product)
        {
            // Studio, Unknown, CharacterPackager and TemplatePackager are not listed, so they
            // throw like undefined values. The first five cases return the bare enum name with no
            // .exe, and the rest return a fixed executable file name.
            switch (product)
            {
                case Product.Quizmaker:
                case Product.Storyline:
                case Product.Engage:
                case Product.Replay:
                case Product.Peek:
                    return product.ToString();

                case Product.Presenter:
                    return PresenterProcessName;

                case Product.DesktopApp:
                    return DesktopAppProcessName;

                case Product.DesktopService:
                    return DesktopServiceProcessName;

                case Product.StorylineDesktopService:
                    return StorylineDesktopServiceProcessName;

                case Product.InstallerService:
                    return InstallerServiceProcessName;

                case Product.StorylineInstallerService:
                    return StorylineInstallerServiceProcessName;

                case Product.ClosedCaptionsEditor:
                    return ClosedCaptionsEditorProcessName;

                case Product.PublishToMp4:
                    return PublishToMp4ProcessName;

                case Product.ScreenRecorder:
                    return ScreenRecorderProcessName;

                default:
                    throw new ArgumentOutOfRangeException(nameof(product), product, null);
            }
        }

        public static string GetAppPath(
            this Product product,
            string productChannel,
            Architecture launchArchitecture,
            bool isDeveloperBuild,
            bool isDebuggerAttached)
        {
            // DesktopApp ignores channel and architecture. Developer builds or an attached
            // debugger get the executable name; otherwise the fixed Landara path name is returned.
            if (product == Product.DesktopApp)
            {
                if (isDeveloperBuild || isDebuggerAttached)
                {
                    return DesktopAppProcessName;
                }

                return LandaraAppPathName;
            }

            // Studio's name is swapped for Presenter's, but the family still comes from the
            // original product; both map to Studio, so the suffix is the same.
            var selectedProduct = product == Product.Studio ? DefaultStudioProduct : product;
            // Example: Storyline, "beta" and X64 give "Storyline" + "360beta" + "X64" =
            // "Storyline360betaX64", while Peek, "stable" and X86 give just "Peek".
            return $"{selectedProduct.ToString()}{GetAppPathSuffix(product.GetProductFamily(), productChannel, launchArchitecture)}";
        }

        private static string GetAppPathSuffix(
            ProductFamily productFamily,
            string productChannel,
            Architecture architecture)
        {
            // Only Peek leaves the 360 out of its path.
            var numericPathSuffix = productFamily == ProductFamily.Peek ? string.Empty : "360";
            string channelPath;

            // Matching ignores case, but the beta-style cases append productChannel as passed, so
            // "Beta" yields "360Beta". A null channel throws NullReferenceException here, and any
            // unlisted channel throws InvalidOperationException.
            switch (productChannel.ToLowerInvariant())
            {
                case "perpetual":
                    // Perpetual has no channel part, so only the X64 marker can follow the product
                    // name.
                    channelPath = string.Empty;
                    break;

                case "local":
                case "canary":
                case "dev":
                case "beta":
                    channelPath = $"{numericPathSuffix}{productChannel}";
                    break;

                case "stable":
                    channelPath = numericPathSuffix;
                    break;

                default:
                    throw new InvalidOperationException($"Unexpected productChannel value: {productChannel}");
            }

            // X64 is appended after the channel part, and every other architecture adds nothing.
            return architecture == Architecture.X64 ? $"{channelPath}X64" : channelPath;
        }
    }
}
