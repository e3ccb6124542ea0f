/*
 * Action record carrying one statement string; it has no attribute, so XmlSerializer writes
 * Statement as a child element of that name.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.XApi
{
    public sealed class bwActXapiSendStatement : bwAction
    {
        public const string XML_NODE_NAME = ("xapi_send_statement");

        public string Statement { get; set; }

        public bwActXapiSendStatement() { } // for serializer

        public bwActXapiSendStatement(string statement)
        {
            Statement = statement;
        }
    }
}
