using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// The usage record of a template or of one of its slides.
/// </summary>
public interface ITemplateUsage : IUsage, IEquatable<ISlideMeta>, IEquatable<ITemplateMeta>
{
}
