/*
 * Declares the contract for a surface that holds shapes. It joins ISlideBase with roles for
 * timing, assets, thumbnails, accessibility, player output, translation and issue reporting, and
 * adds access to the scene and the active shape set. ISlide and IShapeState both extend it.
 */
using System.Windows.Forms;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Spelling;
using Autofac;

namespace Zaldaren.Design;

public interface IShapeContainer : ISlideBase, ITimeCollectionItem, ITimeManagerCollectionItem, IAssetUser, IDocument, IImageContextProvider, IThumbnailSource, IResizeableProvider, IThumbnailFactory, IAccessibleSlide, IIssueProviders, IPlayerContainer, IPlayerProgress, ITimeLayersProvider, ITranslationItemsProvider, ITriggerBranching, IDeserializationComplete, IDisplayedTranslationNode, IFullSizeThumbnailSource, IResetable, IHasRole
{
    IScene Scene { get; }

    /// <summary>
    /// The manager and the collection are exposed separately. The collection type,
    /// IShapeCollection, carries the selection, clipboard and z-order members.
    /// </summary>
    IShapeManager ActiveShapeManager { get; }

    IShapeCollection ActiveShapes { get; }
	bool HasQuestionShapes { get; }
}
