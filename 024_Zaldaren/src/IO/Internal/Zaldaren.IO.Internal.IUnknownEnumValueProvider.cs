namespace Zaldaren.IO.Internal
{
    using Newtonsoft.Json;
    using System;

    #region Interface: IUnknownEnumValueProvider

    /// <summary>
    /// A helper type to look-up UNKNOWN enum values used during deserialization.
    /// </summary>
    internal interface IUnknownEnumValueProvider
    {
        #region Methods: Public

        /// <summary>
        /// Tells whether the enum type has an UNKNOWN member to fall back on.
        /// </summary>
        bool HasUnknownValue(Type enumType);

        /// <summary>
        /// Returns the UNKNOWN value to use when deserializing an enum fails with the given
        /// exception.
        /// </summary>
        object TryGetUnknownValue(
            Type enumType,
            JsonSerializationException jsonSerializationException);

        #endregion Methods: Public
    }

    #endregion Interface: IUnknownEnumValueProvider
}
