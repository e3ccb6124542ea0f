using System;

namespace Zaldaren.Configuration
{
    /// <summary>
    /// Carries an API string on a class, method or enum member, one per target.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ApiStringAttribute : Attribute
    {
        public ApiStringAttribute(string apiString)
        {
            ApiString = apiString;
        }

        public string ApiString { get; }
    }
}
