/*
 * Typed reads from one XML node, where GetChild returns a parser for a named child, so reads chain
 * down the tree after HasChild.
 */
namespace ElbeLia.Import.PowerPoint
{
    internal interface IXmlNodeParser
    {
        bool ParseAttributeAsBool(string attributeName);
        string ParseChildNodeAsString(string nodeName);
        bool ParseChildNodeAsBool(string nodeName);
        T ParseChildNodeAsEnum<T>(string nodeName);
        bool HasChild(string nodeName);
        IXmlNodeParser GetChild(string nodeName);
        float ParseChildNodeAsFloat(string nodeName);
    }
}
