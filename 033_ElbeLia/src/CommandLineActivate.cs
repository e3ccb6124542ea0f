/*
 * Command-line activation operation that keeps the base activation flow and supplies it a licensee
 * built from the product information.
 */
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Licensing;
using Zaldaren.Model.Licensing;

namespace ElbeLia
{
    public sealed class CommandLineActivate : Zaldaren.Design.CommandLineActivate
    {
        protected override ILicensee Licensee => new Licensee(Zaldaren.Instances.ProductInformation);
        public CommandLineActivate(ICommandLineParser commandLineParser) : base(commandLineParser)
        {
        }
    }
}
