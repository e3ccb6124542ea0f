/*
 * Holds the ordered set of named visual states of one shape, on a model-backed slide collection
 * whose child models are wrapped as RadioButtonShapeState, CheckBoxShapeState or ShapeState. Names
 * are matched ignoring case throughout, and Add and Duplicate refuse a name already present.
 * Paste, asset queries and replacement, resizing and asset references are passed on to each state.
 * Scene, project and asset-consumer identity are read from the owning shape, which must be set
 * before those members or state creation are used. A cached default state is dropped when the
 * collection is cleared or the default is removed.
 */
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.DataModel.Shapes.Simple.Buttons;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Zaldaren.Design.DataModel.Shapes
{
   [Serializable]
   public sealed class ShapeStates : SlideCollection<Zaldaren.DataModel.Design.Shapes.ShapeStatesModel, Zaldaren.DataModel.Design.Shapes.ShapeStateModel, IShapeState>, IShapeStates
   {
      /// <summary>
      /// Default looks up this name, and creates a state with it if none exists; it is also the
      /// first entry of BuiltInStates.
      /// </summary>
      public const string DefaultName = "Normal";
      public const string HoverName = "Hover";
      public const string DownName = "Down";
      public const string VisitedName = "Visited";
      public const string DisabledName = "Disabled";
      public const string SelectedName = "Selected";
      public const string HiddenName = "Hidden";
      public const string DragOverName = "Drag Over";
      public const string DropCorrectName = "Drop Correct";
      public const string DropIncorrectName = "Drop Incorrect";
      public const string ReviewName = "Review";


      /// <summary>
      /// Each list is built on the first call to its method and then shared by every instance,
      /// because the fields are static.
      /// </summary>
      private static List<string> builtInStates;
      private static List<string> dragDropStates;

      private IShape shape;
      /// <summary>
      /// Cache for Default; set to null by OnClearComplete and when a removed state reports
      /// IsDefault, so the next read of Default searches again.
      /// </summary>
      private IShapeState _defaultstate;

      protected override void OnClearComplete()
      {
         base.OnClearComplete();
         _defaultstate = null;
      }

      protected override void OnRemoveComplete(int index, IShapeState value)
      {
         base.OnRemoveComplete(index, value);
         if (value.IsDefault)
         {
            _defaultstate = null;
         }
      }

      /// <summary>
      /// Construction is delegated to the owning shape, so Shape must be non-null here.
      /// </summary>
      protected override IShapeState CreateSlideInstance(Zaldaren.DataModel.Design.Shapes.ShapeStateModel childModel)
         => Shape.CreateShapeStateInstance(childModel);

      /// <summary>
      /// Derived from the owning shape's slide chain, so a null link anywhere yields null; assigned
      /// values are ignored.
      /// </summary>
      public override IScene Scene
      {
         get { return Shape?.Slide?.Slides?.Scene; }
         set
         {
         }
      }

      public void Paste(ShapePasteEventArgs e)
      {
         foreach (IShapeState state in this.AsReadOnly())
         {
            state.Paste(e);
         }
      }

      public IShape Shape
      {
         get { return shape; }
         set { shape = value; }
      }

      /// <summary>
      /// Get the list of standard shape states
      /// </summary>
      public List<string> BuiltInStates()
      {
         if (builtInStates == null)
         {
            // The seven standard names in the order of their constants; the three drag-and-drop
            // names and Review are not included.
            builtInStates = new List<string>()
            {
                DefaultName,
                HoverName,
                DownName,
                VisitedName,
                DisabledName,
                SelectedName,
                HiddenName,
            };
         }
         return builtInStates;
      }

      /// <summary>
      /// Get the list of drag and drop shape states
      /// </summary>
      public List<string> DragDropStates()
      {
         if (dragDropStates == null)
         {
            dragDropStates = new List<string>()
            {
                DragOverName,
                DropCorrectName,
                DropIncorrectName ,
            };
         }
         return dragDropStates;
      }



      /// <summary>
      /// Gets the standard <see cref="IShapeState"/> state
      /// </summary>
      public IShapeState Default
      {
         get
         {
            // Re-resolves when nothing is cached or the cached state no longer reports IsDefault,
            // by searching for the name Normal ignoring case.
            if (_defaultstate == null || !_defaultstate.IsDefault)
            {
               _defaultstate = this[DefaultName];

               if (_defaultstate == null)
               {
                  // Only reached when no state has that name, so the duplicate-name check in Add
                  // cannot throw here, and the new state joins the collection.
                  _defaultstate = Add(DefaultName);
               }
            }

            return _defaultstate;
         }
      }

      /// <summary>
      /// Returns the first state in collection order whose name matches ignoring case, or null when
      /// none does; Contains, Add and Duplicate rely on it.
      /// </summary>
      public IShapeState this[string name]
         => this.AsReadOnly()
             .FirstOrDefault(state => state.Name.Equals(name, StringComparison.OrdinalIgnoreCase));


      public bool Contains(string name)
      {
         return this[name] != null;
      }

      public bool ShouldResume()
      {
         var shapeStates = this.AsReadOnly();
         if (shapeStates.Count > 0)
         {
            foreach (IShapeState shapeState in shapeStates)
            {
               // Returns true as soon as any state is named Selected or Visited, ignoring case; an
               // empty collection gives false.
               if (string.Compare(shapeState.Name, SelectedName, StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(shapeState.Name, VisitedName, StringComparison.OrdinalIgnoreCase) == 0)
               {
                  return true;
               }
            }
         }
         return false;
      }

      public IShapeStateInfo GetState(string name)
      {
         foreach (IShapeState state in this.AsReadOnly())
         {
            if (string.Compare(state.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
            {
               return state;
            }
         }
         return null;
      }

      /// <summary>
      /// Comparison ignores case: with a state named Hover, both hover and HOVER are reported as
      /// not unique.
      /// </summary>
      public bool IsUniqueName(string name)
      {
         foreach (IShapeState state in this.AsReadOnly())
         {
            if (string.Compare(state.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
            {
               return false;
            }
         }
         return true;
      }

      public string GetUniqueName()
      {
         string default_name = Resources.NewState;
         int count = 2;
         // Tries the plain NewState text first, then NewStateX formatted with 2, 3 and so on; if
         // the plain text and the 2 variant are both taken, the 3 variant is returned.
         while (!IsUniqueName(default_name))
         {
            default_name = string.Format(Resources.NewStateX, count);
            count++;
         }
         return default_name;
      }

      /// <summary>
      /// Appends to the caller's list without clearing it, and keeps a Guid repeated across states
      /// as many times as it occurs.
      /// </summary>
      public void GetAssetGuids(List<Guid> guids)
      {
         foreach (IShapeState shapestate in this.AsReadOnly())
         {
            guids.AddRange(shapestate.GetAssetGuids());
         }
      }

      public void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
      {
         foreach (IShapeState shapestate in this.AsReadOnly())
         {
            shapestate.UpdateAsset(oldAssetGuid, newAsset);
         }
      }

      public IShapeState Duplicate(string name, IShapeState shapeState)
      {
         // A null or empty name throws ArgumentNullException, and an existing name (ignoring case)
         // throws ArgumentException, both before shapeState is cloned.
         if (string.IsNullOrEmpty(name))
         {
            throw new ArgumentNullException(nameof(name));
         }

         if (this[name] != null)
         {
            throw new ArgumentException(Resources.StateWithNameExists, name);
         }

         // The clone is renamed before Add, so it enters the collection under the new, already
         // checked name rather than the source's name.
         var copy = shapeState.Clone() as IShapeState;
         copy.Name = name;
         Add(copy);

         return copy;
      }

      public IShapeState Add(string name)
      {
         if (string.IsNullOrEmpty(name))
         {
            throw new ArgumentNullException(nameof(name));
         }

         if (this[name] != null)
         {
            throw new ArgumentException(Resources.StateWithNameExists, name);
         }

         // Creation goes through the owning shape, so Shape must be set; the collection's own Add
         // then inserts the result.
         IShapeState shapeState = Shape.CreateShapeStateInstance(name);
         Add(shapeState);


         return shapeState;
      }

      public ShapeStates(IShape shape, Zaldaren.DataModel.Design.Shapes.ShapeStatesModel model) : base(model)
      {
         this.shape = shape;
      }

      public override void OnModelChanged()
      {
         base.OnModelChanged();
         // After the base has handled the model change, the owning shape, if one is set, is reset
         // to its initial state.
         Shape?.ResetToInitialState(false);
      }

      protected override IShapeState CreateChildItem(Zaldaren.DataModel.Design.Shapes.ShapeStateModel childModel)
      {
         // The runtime type of the model picks the wrapper; a model of neither subtype gets a
         // plain ShapeState, and every case is built with isLoading false.
         switch (childModel)
         {
            case Zaldaren.DataModel.Design.Shapes.RadioButtonShapeStateModel radioButtonShapeStateModel:
               return new RadioButtonShapeState(this, radioButtonShapeStateModel, isLoading: false);
            case Zaldaren.DataModel.Design.Shapes.CheckBoxShapeStateModel checkBoxShapeStateModel:
               return new CheckBoxShapeState(this, checkBoxShapeStateModel, isLoading: false);
            default:
               return new ShapeState(this, childModel, isLoading: false);
         }
      }

      public void AddStateIfNeeded(string stateName)
      {
         Shape.AddStateIfNeeded(stateName);
      }

      public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
      {
         this.AsReadOnly().ForEach(shapestate => shapestate.ReplaceAsset(replacementAssetInfo));
      }


      #region Implementation of IAssetUser

      /// <summary>
      /// The asset-consumer identity members all report the owning shape's values, so this
      /// collection is identified exactly as its shape is.
      /// </summary>
      public string ConsumerName => Shape.ConsumerName;

      public IndexPath IndexPath => Shape.IndexPath;

      public IAssetConsumerSlide ConsumerSlide => Shape.ConsumerSlide;

      public bool IsContainedWithinScene(object scene)
         => Shape.IsContainedWithinScene(scene);

      public bool IsContainedWithinSlide(object slide)
         => Shape.IsContainedWithinSlide(slide);

      void IAssetConsumer.Navigate()
      {
         // Navigating to this consumer shows the owning shape and reactivates it.
         ProjectNavigator.ShowShape(Shape, reactivate: true);
      }

      public void AddAssetReference(IAssetUsageCalculator calculator)
      {
         // The per-state calls run concurrently, so the calculator may be called from several
         // threads at once and in no fixed order.
         Parallel.ForEach(this.AsReadOnly(), shapeState => shapeState.AddAssetReference(calculator));
      }

      #endregion

      #region Implementation of ISerializable

      /// <summary>
      /// The body is empty, so the shape field is not set here; OnDeserialization only resets the
      /// shape when one is present.
      /// </summary>
      private ShapeStates(SerializationInfo info, StreamingContext context) : base(info, context)
      {
      }

      protected override bool UseEnvelope => false;
      protected override bool SubStorage => false;

      #endregion

      #region Implementation of IDataModel


      public override IProject Project
      {
         get { return Shape.Project; }
      }

      #endregion

      #region IResizeableProvider Members

      void IResizeableProvider.AddResizeableObjects(IResizeableService service)
      {
         foreach (IShapeState state in this.AsReadOnly())
         {
            state.AddResizeableObjects(service);
         }
      }

      #endregion

      #region Implementation of ISlideCollection

      /// <summary>
      /// Unlike the public Project, this falls back to ProjectProvider.Current when no shape is
      /// set.
      /// </summary>
      IProject ISlideCollection.Project => Shape == null ? ProjectProvider.Current : Shape.Project;

      #endregion

      #region Implementation of IEnumerable

      IEnumerator<IShapeState> IEnumerable<IShapeState>.GetEnumerator() => this.AsReadOnly().GetEnumerator();

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((IEnumerable<IShapeState>)this).GetEnumerator();

      #endregion

      #region Implementation of IDeserializationCallback

      public override void OnDeserialization(object sender)
      {
         base.OnDeserialization(sender);
         Shape?.ResetToInitialState(false);
      }

      #endregion

      #region Implementation of ITranslationProvider

      /// <summary>
      /// No translation units are given through this collection, whatever the target.
      /// </summary>
      IEnumerable<ITranslationUnit> ITranslationItemsProvider.GetTranslationItemsForTarget(TranslationTarget target) => Enumerable.Empty<ITranslationUnit>();

      #endregion
   }
}
