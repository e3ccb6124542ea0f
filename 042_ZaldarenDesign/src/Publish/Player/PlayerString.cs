/*
 * Represents one player string: an id, its text, a description and a comma-separated products
 * text. It serializes in three forms: XmlSerializer markup (id and products as attributes, value
 * as element text), an XElement with id, val and prod attributes, and ISerializable data used for
 * undo snapshots. Description appears in none of them and survives only through the constructors.
 * Through IPlayerString, products are exposed as KnownProducts flags, converted to and from text
 * by matching each enum member's description attribute.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Publish.Player;

[XmlRoot("string")]
[Serializable]
public sealed class PlayerString : IPlayerString, IGenericTextBlockClient, IHistoryData, ISerializable
{
    private string id = string.Empty;
    private string value = string.Empty;
    private string description = string.Empty;
    private string products = string.Empty;
    /// <summary>
    /// Not serialized or copied; created on the first read of BlockGuid.
    /// </summary>
    private Guid guid = Guid.Empty;

    /// <summary>
    /// PlayerStringLocalization strips this prefix from an id and parses the rest as a
    /// KnownPlayerString name.
    /// </summary>
    public const string KnownPlayerStringPrefix = "KnownPlayerString.";

    #region Public Constructors

    public PlayerString()
    {
    }

    /// <summary>
    /// The guid is not copied, so the copy gets its own BlockGuid on first use.
    /// </summary>
    public PlayerString(PlayerString other, CopyOptions copyOptions)
    {
        id = other.id;
        value = other.value;
        description = other.description;
        products = other.products;
    }

    public PlayerString(string id, string value, string description, string products)
    {
        this.id = id;
        this.value = value;
        this.description = description;
        this.products = products;
    }

    /// <summary>
    /// The flags are turned back into text by GetProductString, so the stored products text is
    /// rebuilt from descriptions rather than taken over verbatim.
    /// </summary>
    public PlayerString(IPlayerString playerString)
    {
        id = playerString.Id;
        value = playerString.Value;
        description = playerString.Description;
        products = GetProductString(playerString.Products);
    }

    public PlayerString(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    private PlayerString(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    #endregion Public Constructors

    #region Public Properties

    [XmlAttribute("id")]
    public string Id
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// The value is written as the inner text of `&lt;string&gt;`, not as an attribute.
    /// </summary>
    [XmlText(typeof(string))]
    public string Value
    {
        get { return value; }
        set { this.value = value; }
    }

    [XmlIgnore]
    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    [XmlAttribute("products")]
    public string Products
    {
        get { return products; }
        set { products = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Each field must be non-null here, because XAttribute rejects a null value.
    /// </summary>
    public XElement CreateXElement(IXWriter writer, XName name)
    {
        return new XElement(name,
            new XAttribute("id", id),
            new XAttribute("val", value),
            new XAttribute("prod", products)
        );
    }

    public void ReadXElement(XElement xelement, IXContext context)
    {
        // Casting a missing attribute to string yields null, so an element without id, val or prod
        // leaves that field null.
        id = (string)xelement.Attribute("id");
        value = (string)xelement.Attribute("val");
        products = (string)xelement.Attribute("prod");
    }

    #endregion Public Methods

    #region Private Properties

    string IPlayerString.Id
    {
        get { return Id; }
    }

    string IPlayerString.Value
    {
        get { return Value; }
    }

    KnownProducts IPlayerString.Products
    {
        get { return GetProducts(Products); }
    }

    #endregion Private Properties

    #region ISerializable

    /// <summary>
    /// Each read receives the current field as its fallback. Restoring a snapshot that lacks an
    /// entry therefore keeps the value already in memory.
    /// </summary>
    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        id = Serialization.GetString(info, "id", id);
        value = Serialization.GetString(info, "value", value);

        // 4.0
        products = Serialization.TryGetString(info, "products", products);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("id", id);
        info.AddValue("value", value);
        info.AddValue("products", products);
    }

    #endregion ISerializable
    #region Private Static Method 

    /// <summary>
    /// Each comma-separated entry is compared, ignoring case, with the description of every enum
    /// member, and all matches are OR-ed together. For example, "A, b" yields A|B when the
    /// descriptions are "A" and "B". Entries that match nothing are dropped, and a null text throws
    /// at Split.
    /// </summary>
    private static KnownProducts GetProducts(string products)
    {
        KnownProducts knownProducts = KnownProducts.Unknown;
        // Entries are trimmed, so " B" after a ", " separator matches "B".
        var productList = new List<string>(products.Split(','));
        foreach (string product in productList)
        {
            foreach (KnownProducts productEnum in Enum.GetValues(typeof(KnownProducts)))
            {
                if (product.Trim().Equals(CommonUtils.GetDescriptionAttribute(productEnum), StringComparison.OrdinalIgnoreCase))
                {
                    knownProducts |= productEnum;
                }
            }
        }
        return knownProducts;
    }

    /// <summary>
    /// A member is included when all of its bits are set in the input, so any zero-valued member
    /// always passes. A separator is added only when both the text so far and the new description
    /// are non-empty. For example, A|B gives "A, B".
    /// </summary>
    private static string GetProductString(KnownProducts knownProducts)
    {
        string products = "";
        foreach (KnownProducts productEnum in Enum.GetValues(typeof(KnownProducts)))
        {
            if ((knownProducts & productEnum) == productEnum)
            {
                string product = CommonUtils.GetDescriptionAttribute(productEnum);
                if (!string.IsNullOrEmpty(products) && !string.IsNullOrEmpty(product))
                {
                    products += ", ";
                }
                products += product;
            }
        }
        return products;
    }

    #endregion Private Static Method

    #region Next-gen spelling API

    /// <summary>
    /// Stays stable for the object's lifetime but is not persisted, so a reloaded string gets a new
    /// guid.
    /// </summary>
    public Guid BlockGuid
    {
        get
        {
            if (guid == Guid.Empty) guid = Guid.NewGuid();
            return guid;
        }
    }

    /// <summary>
    /// No link is offered, and clicks are ignored.
    /// </summary>
    public string SpellingLink
    {
        get { return string.Empty; }
    }

    public void SpellingLinkClicked(SpellingLinkClickedEventArgs e) { }

    #endregion
    #region Next-gen undo/redo API

    /// <summary>
    /// The undo manager is shared with the whole current project rather than owned by this string.
    /// </summary>
    public IUndoManager UndoManager
    {
        get { return ProjectFile.Current.UndoManager; }
    }

    /// <summary>
    /// Save snapshots through GetObjectData. Restore feeds the snapshot back through SetObjectData
    /// and passes the state along as the streaming context.
    /// </summary>
    IHistoryState IHistoryData.Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    void IHistoryData.Restore(IHistoryState state)
    {
        var context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }
    #endregion Next-gen undo/redo API
}
