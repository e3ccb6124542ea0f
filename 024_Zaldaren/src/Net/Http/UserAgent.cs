using System.Globalization;
using System.Net;
using System.Net.Http.Headers;
using Zaldaren.Configuration;
using Zaldaren.Doubles;
using Zaldaren.Model;

namespace Zaldaren.Net.Http
{
    /// <summary>
    /// A service for building user agents.
    /// </summary>
    internal sealed class UserAgent : IUserAgent
    {
        private readonly IProductInformation productInformation;
        private readonly ICultureSetting cultureSetting;
        private readonly IEnvironment environment;

        /// <summary>
        /// Gets the expanded user agent.
        /// </summary>
        private string HeaderValue => string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2} {3}; {4}; {5};)", productInformation.ProductName, productInformation.AssemblyVersion, environment.OSVersion.Platform, environment.OSVersion.Version.ToString(3), environment.Is64BitOperatingSystem ? "x64" : "x86", cultureSetting.Culture.Name);

        /// <summary>
        /// Gets the header key.
        /// </summary>
        public string HeaderKey => "User-Agent";

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAgent"/> class.
        /// </summary>
        /// <param name="productInformation">An instance of <see cref="IProductInformation"/> from which the product details are obtained.</param>
        /// <param name="cultureSetting">An instance of <see cref="ICultureSetting"/> from which the culture is obtained.</param>
        /// <param name="environment">An instance of the <see cref="IEnvironment"/> from which environment details are obtained.</param>
        public UserAgent(IProductInformation productInformation, ICultureSetting cultureSetting, IEnvironment environment)
        {
            this.productInformation = productInformation;
            this.cultureSetting = cultureSetting;
            this.environment = environment;
        }

        /// <summary>
        /// Adds the User-Agent header into the provided <see cref="HttpRequestHeaders"/> instance.
        /// </summary>
        /// <param name="headers">An instance of <see cref="HttpRequestHeaders"/>.</param>
        public void AddHeader(HttpRequestHeaders headers)
        {
            headers.Add(HeaderKey, HeaderValue);
        }

        /// <summary>
        /// Adds the User-Agent header into the provided <see cref="WebHeaderCollection"/> instance.
        /// </summary>
        /// <param name="headers">An instance of <see cref="WebHeaderCollection"/>.</param>
        public void AddHeader(WebHeaderCollection headers)
        {
            headers.Add(HeaderKey, HeaderValue);
        }
    }
}
