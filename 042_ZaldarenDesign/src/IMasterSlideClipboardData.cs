/*
 * XML-serializable clipboard payload holding a list of master slides.
 */
using Zaldaren.Runtime.Serialization;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface IMasterSlideClipboardData : IClipboardDataBase, IXSerializable
{
    #region properties
    List<IMasterSlide> MasterSlides { get; }
    #endregion
}
