/*
 * Builds a read-only lookup from numeric error codes to localized message resources. Most codes
 * are registered twice, once as the full 0x8007xxxx HRESULT and once as its low 16-bit value, so
 * either form finds the same text. For example, 0x80070005 and 5 return the same message.
 */
namespace Zaldaren.Bootstrapper.Application
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    internal sealed class ErrorMessageFactory
    {
        /// <summary>
        /// Each call builds a new dictionary. A duplicate key in the initializer would throw
        /// ArgumentException here, so each added code must be unique in both its long and short
        /// forms.
        /// </summary>
        public IReadOnlyDictionary<uint, string> Create()
        {
            var errorMessages = new Dictionary<uint, string>
            {
                { unchecked((uint) 0x80070002), Properties.Resources.ErrorMessage80070002 },
                { 0x0002, Properties.Resources.ErrorMessage80070002 },

                { unchecked((uint) 0x80070003), Properties.Resources.ErrorMessage80070003 },
                { 0x0003, Properties.Resources.ErrorMessage80070003 },

                { unchecked((uint) 0x80070005), Properties.Resources.ErrorMessage80070005 },
                { 0x0005, Properties.Resources.ErrorMessage80070005 },

                { unchecked((uint) 0x80070020), Properties.Resources.ErrorMessage80070020 },
                { 0x0020, Properties.Resources.ErrorMessage80070020 },

                { unchecked((uint) 0x80070070), Properties.Resources.ErrorMessage80070070 },
                { 0x0070, Properties.Resources.ErrorMessage80070070 },

                { unchecked((uint) 0x8007015e), Properties.Resources.ErrorMessage8007015e },
                { 0x015e, Properties.Resources.ErrorMessage8007015e },

                { unchecked((uint) 0x80070570), Properties.Resources.ErrorMessage80070570 },
                { 0x0570, Properties.Resources.ErrorMessage80070570 },

                { unchecked((uint) 0x80070642), Properties.Resources.ErrorMessage80070642 },
                { 0x0642, Properties.Resources.ErrorMessage80070642 },

                { unchecked((uint) 0x80070643), Properties.Resources.ErrorMessage80070643 },
                { 0x0643, Properties.Resources.ErrorMessage80070643 },

                { unchecked((uint) 0x8007064d), Properties.Resources.ErrorMessage8007064d },
                { 0x064d, Properties.Resources.ErrorMessage8007064d },

                { unchecked((uint) 0x80070652), Properties.Resources.ErrorMessage80070652 },
                { 0x0652, Properties.Resources.ErrorMessage80070652 },

                { unchecked((uint) 0x800713ec), Properties.Resources.ErrorMessage800713EC },
                { 0x13ec, Properties.Resources.ErrorMessage800713EC },

                { unchecked((uint) 0x80096005), Properties.Resources.ErrorMessage80096005 }
            };

            // Callers get the read-only view. A lookup for a code not listed, such as 0x6005, has
            // no entry.
            return new ReadOnlyDictionary<uint, string>(errorMessages);
        }
    }
}
