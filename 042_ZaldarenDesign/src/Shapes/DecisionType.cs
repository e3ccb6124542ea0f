using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ProjectVisitor;
using Zaldaren.Design.TabOrder;
using Zaldaren.Globalization;
using Zaldaren.Model.Collections;
using Zaldaren.Model.Collections.Xml;
using Zaldaren.Rendering.Text;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Runtime.Serialization.SerializationInfoExtensions;

namespace Zaldaren.Design.Shapes
{
    #region Enums

    /// <summary>
    /// Survey decisions are not graded.
    /// </summary>
    public enum DecisionType
    {
        Survey,
        Graded
    }

    #endregion
}
