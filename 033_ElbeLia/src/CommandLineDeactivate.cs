/*
 * Command-line deactivation operation that keeps the base deactivation flow and hands it a new
 * licensee for the product information on each access.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Licensing;
using Zaldaren.Model.Licensing;

namespace ElbeLia
{
    public sealed class CommandLineDeactivate : Zaldaren.Design.CommandLineDeactivate
    {
        protected override ILicensee Licensee => new Licensee(Zaldaren.Instances.ProductInformation);
        public CommandLineDeactivate(ICommandLineParser commandLineParser) : base(commandLineParser)
        {
        }
    }
}
