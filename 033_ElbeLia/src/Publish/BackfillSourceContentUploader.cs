using System.Net.Http.Headers;
using System.Text.Json;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json.Linq;
using Serilog;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Tracking;
using Zaldaren.Globalization;

namespace ElbeLia.Publish
{
    /// <summary>
    /// Holds the translation services used to upload a project's content as a new source language.
    /// </summary>
    public class BackfillSourceContentUploader : IBackfillSourceContentUploader
    {
        private readonly ITranslator translator;
        private readonly ITranslationItemProcessor translationItemProcessor;
        private readonly ITranslationUnitProvider translationUnitProvider;
        private readonly IProductInformationBase productInformation;
        private readonly IErrorReporter errorReporter;
        private readonly ILogger logger;

        /// <summary>
        /// Constructor
        /// </summary>
        public BackfillSourceContentUploader(
            ITranslator translator,
            ITranslationItemProcessor translationItemProcessor,
            ITranslationUnitProvider translationUnitProvider,
            IProductInformationBase productInformation,
            IErrorReporter errorReporter,
            ILogger logger)
        {
            this.translator = translator;
            this.translationItemProcessor = translationItemProcessor;
            this.translationUnitProvider = translationUnitProvider;
            this.productInformation = productInformation;
            this.errorReporter = errorReporter;
            // Log entries from this class carry its type as source context, so they can be
            // filtered apart from other components.
            this.logger = logger.ForContext<BackfillSourceContentUploader>();
        }
    }
}
