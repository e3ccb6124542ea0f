/*
 * IBranchList exposes a non-generic IList. IBranchItem adds a guid, thumbnail and display name to
 * identify an entry.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Drawing;
namespace Zaldaren.Design;

public interface IBranchItem : IBranchList
{
    Guid Guid { get; }
    Image Thumbnail { get; }
    string DisplayName { get; }
}

public interface IBranchList
{
    IList List { get; }
}
