/*
 * Joins a product's trademark names into a localised sentence fragment, placing the localised
 * "and" word before the last name.
 */
using System.Globalization;
using System.Linq;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms
{
    public static class ProductInformationExtensions
    {
        public static string GetTrademarks(this IProductInformation productInformation)
        {
            string[] trademars = productInformation.Trademarks;

            // Example: A, B and C give ", A, B" + " <And> C", and a single name gives only " <And>
            // A". The result is then wrapped by TrademarksFormat.
            string second = string.Empty;

            if (trademars.Length > 1)
            {
                second += ", " + string.Join(", ", trademars.Take(trademars.Length - 1));
            }

            // An empty Trademarks array makes Last throw InvalidOperationException, so at least
            // one entry is required.
            second += string.Format(CultureInfo.CurrentCulture, " {0} {1}", Properties.Resources.And, trademars.Last());

            return string.Format(CultureInfo.CurrentCulture, Properties.Resources.TrademarksFormat, second);
        }
    }
}
