/*
 * Answer item that joins answer and choice data with collection membership, cloning,
 * serialization, a deserialization callback, translation and project-visitor contracts, and adds a
 * method that takes a new slide Guid.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
    public interface IAnswerItem : ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, IAnswer, IChoice, ITranslationNode, IProjectNode
    {
        #region Methods
        void UpdateSlideGuid(Guid newGuid);
        #endregion
    }
}
