using System;

namespace Zaldaren.Configuration
{
    /// <summary>
    /// Carries an API string on a class or method, one per target.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class ApiStringAttribute : Attribute
    {
        public ApiStringAttribute(string apiString)
        {
            ApiString = apiString;
        }

        public string ApiString { get; }
    }
}
