/*
 * Replaces an asset with a picture chosen from stock photos. Executing awaits the base class's
 * replacement-image lookup and passes any non-null result to the caller's callback. It then tracks
 * an analytics event under the name given at construction. The result is disposed when the using
 * block ends, so the callback must not keep it. Enabled is recomputed on each update from the
 * supplied predicate. The command is marked Ready as soon as it is built.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.AssetLibrary.Commands
{
    /// <summary>
    /// Command specific for Replacing assets with Pictures from StockPhotoImages
    /// </summary>
    /// <seealso cref="Zaldaren.Design.Commands.ChangePictureFromStockPhotosCommand"/>
    internal sealed class ReplacePictureFromStockPhotosCommand : ChangePictureFromStockPhotosCommand
    {
        private readonly Func<bool> canEnableFunc;
        private readonly Action<ReplacementImageInfo> replacementImageInfoFunc;
        private readonly string analyticsEventName;

        public ReplacePictureFromStockPhotosCommand(
            Func<bool> canEnableFunc,
            Action<ReplacementImageInfo> replacementImageInfoFunc,
            string analyticsEventName)
        {
            this.canEnableFunc = canEnableFunc ?? throw new System.ArgumentNullException(nameof(canEnableFunc));
            this.replacementImageInfoFunc = replacementImageInfoFunc ?? throw new ArgumentNullException(nameof(replacementImageInfoFunc));
            this.analyticsEventName = analyticsEventName;
            this.Ready = true;
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            // ConfigureAwait(true) resumes on the captured context, so the callback and analytics
            // call run back on the caller's context, such as a UI thread.
            using (var replacementImage = await GetReplacementImageInfoAsync(null).ConfigureAwait(true))
            {
                if (replacementImage == null)
                {
                    return;
                }

                this.replacementImageInfoFunc(replacementImage);
                Zaldaren.Instances.Analytics.Track(analyticsEventName, new Dictionary<string, object>
                {
                        { "media-library-type", "image" },
                        { "media-library-import-source", "content library" }
                });
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // This runs after base.OnUpdate, so the predicate's answer overrides any Enabled value
            // the base update set.
            this.Enabled = this.canEnableFunc();
        }
    }
}
