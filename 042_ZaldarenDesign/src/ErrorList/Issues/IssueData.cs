/*
 * Records which issue codes are suppressed for one object and which are resolved, pairing each
 * resolved code with the LayoutActionType passed in. Callers such as ShapeIssue query and change
 * it through the resolve and suppress methods. It persists through XML and binary serialization
 * and can be copied with the copy constructor. The XML form has a userChanged attribute, a supList
 * element of issue children, and a resolvedList element whose issue children also carry
 * layoutActionType.
 */
using System.Linq;
using SerializationConstants = Zaldaren.Design.ErrorList.Issues.IssueData.SerializationConstants;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.Design.ErrorList.Actions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.ErrorList.Issues;

[AutoCloneable(false)]
[Serializable]
public sealed class IssueData : IXSerializable, ISerializable
{
    public static class SerializationConstants
    {
        public const string ElementName = "issueData";
        public const string SuppressedList = "supList";
        public const string ResolvedList = "resolvedList";
        public const string Issue = "issue";
        public const string IssueCode = "code";
        public const string UserChanged = "userChanged";
        public const string LayoutActionType = "layoutActionType";
    }

    public bool HasSuppressedIssues
    {
        get { return suppressedIssueCodes.Any(); }
    }

    public bool HasResolvedIssues => resolvedIssueCodes.Any();

    /// <summary>
    /// Counts suppressed as well as resolved codes, so an object with only suppressions still
    /// reports HasIssues.
    /// </summary>
    public bool HasIssues => HasSuppressedIssues || HasResolvedIssues;

    /// <summary>
    /// Both collections are marked CloningBehavior.None and are filled by hand in the copy
    /// constructor.
    /// </summary>
    [CloningBehavior(CloningBehavior.None)]
    private HashSet<IssueCode> suppressedIssueCodes = [];


    [CloningBehavior(CloningBehavior.None)]
    private Dictionary<IssueCode, LayoutActionType> resolvedIssueCodes = [];

    public bool UserChanged { get; set; }

    public IssueData()
    {
    }

    /// <summary>
    /// Suppressed codes are added into this instance's own empty set, giving a separate set with
    /// the same codes; the resolved map goes through ObjectCloner with the caller's copyOptions.
    /// </summary>
    public IssueData(IssueData other, CopyOptions copyOptions)
    {
        UserChanged = other.UserChanged;
        suppressedIssueCodes.UnionWith(other.suppressedIssueCodes);
        resolvedIssueCodes = ObjectCloner.CloneMember(other.resolvedIssueCodes, copyOptions, null);
    }

    public IssueData(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    /// <summary>
    /// A null list or map in the stream leaves the empty collection from the field initializer in
    /// place; the literal keys match the SerializationConstants values.
    /// </summary>
    IssueData(SerializationInfo info, StreamingContext context)
    {
        UserChanged = info.GetBoolean("userChanged");

        var suppList = (List<IssueCode>) info.GetValue("supList", typeof(List<IssueCode>));
        if (suppList != null)
        {
            suppressedIssueCodes = [..suppList];
        }
        var resList = (Dictionary<IssueCode, LayoutActionType>) info.GetValue("resolvedList",
            typeof(Dictionary<IssueCode, LayoutActionType>));
        if (resList != null)
        {
            resolvedIssueCodes = resList;
        }
    }

    public bool IsIssueResolved(IssueCode issueCode)
    {
        return resolvedIssueCodes.ContainsKey(issueCode);
    }

    /// <summary>
    /// Overwrites any earlier action for the same code, so a code keeps only its latest
    /// LayoutActionType, and clears UserChanged.
    /// </summary>
    public void ResolveIssue(IssueCode issueCode, LayoutActionType layoutActionType)
    {
        resolvedIssueCodes[issueCode] = layoutActionType;
        UserChanged = false;
    }

    public void UnresolveIssue(IssueCode issueCode)
    {
        resolvedIssueCodes.Remove(issueCode);
    }

    public void UnResolveAll()
    {
        resolvedIssueCodes.Clear();
    }

    public bool IsIssueSuppressed(IssueCode issueCode)
    {
        return suppressedIssueCodes.Contains(issueCode);
    }

    public void SuppressIssue(IssueCode issueCode)
    {
        // HashSet.Add ignores duplicates, so suppressing a code twice has the same effect as once.
        suppressedIssueCodes.Add(issueCode);
    }

    public void UnsuppressIssue(IssueCode issueCode)
    {
        suppressedIssueCodes.Remove(issueCode);
    }

    public void UnsuppressIssues(params IssueCode[] issueCodes)
    {
        foreach (var issueCode in issueCodes)
        {
            UnsuppressIssue(issueCode);
        }
    }

    public void UnsuppressAll()
    {
        suppressedIssueCodes.Clear();
    }

    /// <summary>
    /// The name is required despite its default; null throws ArgumentNullException.
    /// </summary>
    public XElement CreateXElement(IXWriter writer, XName name = null)
    {
        var result = new XElement(name ?? throw new ArgumentNullException(nameof(name)));

        result.Add(new XAttribute(SerializationConstants.UserChanged, UserChanged));

        // Each suppressed code becomes an issue child with a code attribute; below, each resolved
        // child also gets layoutActionType. Element order follows set and dictionary enumeration
        // and is not sorted.
        var suppXel = suppressedIssueCodes.CreateXElement(SerializationConstants.SuppressedList, (code) =>
        {
            var el = new XElement(SerializationConstants.Issue);
            el.Add(EnumValue.ToXAttribute(SerializationConstants.IssueCode, code));
            return el;
        });
        result.Add(suppXel);

        var resXel = resolvedIssueCodes.CreateXElement(SerializationConstants.ResolvedList, (code) =>
        {
            var el = new XElement(SerializationConstants.Issue);
            el.Add(EnumValue.ToXAttribute(SerializationConstants.IssueCode, code.Key));
            el.Add(EnumValue.ToXAttribute(SerializationConstants.LayoutActionType, code.Value));
            return el;
        });
        result.Add(resXel);
        return result;
    }

    /// <summary>
    /// UserChanged is read only when its attribute is present and otherwise keeps its prior value.
    /// </summary>
    public void ReadXElement(XElement element, IXContext context)
    {
        if (element.HasAttribute(SerializationConstants.UserChanged))
        {
            UserChanged = (bool)element.Attribute(SerializationConstants.UserChanged);
        }

        // The suppressed set is replaced unconditionally with what ToHashSet builds from the
        // supList element, whereas the resolved map below is replaced only when resolvedList
        // exists.
        suppressedIssueCodes = element
            .Element(SerializationConstants.SuppressedList) // returns null if not exists
            .ToHashSet((XElement supEl) => supEl.Attribute<IssueCode>(SerializationConstants.IssueCode));

        if (element.HasElement(SerializationConstants.ResolvedList))
        {
            resolvedIssueCodes = element
                .Element(SerializationConstants.ResolvedList) // returns null if not exists
                .ToDictionary(resEl => resEl.Attribute<IssueCode>(SerializationConstants.IssueCode),
                    resEl => resEl.Attribute<LayoutActionType>(SerializationConstants.LayoutActionType));
        }
    }

    /// <summary>
    /// Stores the suppressed set as a List, which the binary constructor reads back as
    /// List&lt;IssueCode&gt; and turns into a set; the resolved dictionary is stored as is.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("userChanged", UserChanged);
        info.AddValue("supList", suppressedIssueCodes.ToList());
        info.AddValue("resolvedList", resolvedIssueCodes);
    }
}
