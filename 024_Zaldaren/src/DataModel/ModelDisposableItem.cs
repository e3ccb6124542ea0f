/*
 * Wraps a ModelElement in a disposable, undoable object and routes its ISerializable and XML
 * persistence through that model. The XElement, model and SerializationInfo constructors all
 * attach a persistence participant to the model. The parameterless constructor gets a default
 * model only on first access to Model. On deserialization, SetObjectData either adopts or copies a
 * serialized model, or falls back to walking individual entries. Both paths then call
 * OnDeserializationComplete.
 */
namespace Zaldaren.DataModel;

using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Runtime.Serialization;
using Undo;

public abstract class ModelDisposableItem<TModel> : UndoableDisposableObject, IModelItem, IModelElementProvider
    where TModel : ModelElement, new()
{
    // model
    [NonSerialized]
    [SerializationTestIgnore]
    TModel model;

    /// <summary>
    /// Creates a default model on first access. A model created this way has no persistence
    /// participant until OnModelChanged or a constructor sets one.
    /// </summary>
    public TModel Model => model ??= CreateModel();

    ModelElement IModelElementProvider.Model => Model;

    // constructors
    protected ModelDisposableItem()
    {
    }

    protected ModelDisposableItem(XElement element, IXContext context)
    {
        model = new TModel
        {
            InnerElement = element,
            Participant = CreatePersistenceParticipant()
        };

        // With a null context no Deserialized handler is attached, so this constructor never wires
        // OnDeserialization.
        if (context != null)
        {
            context.Deserialized += (s, e) => OnDeserialization(s);
        }
    }

    protected ModelDisposableItem(TModel model)
    {
        this.model = model ?? throw new ArgumentNullException(nameof(model));
        this.model.Participant = CreatePersistenceParticipant();
    }

    // inheritance
    protected ModelDisposableItem(SerializationInfo info, StreamingContext context)
    {
        // isNew is true, so SetModelObjectData adopts a deserialized model outright instead of
        // copying it into an existing one.
        SetObjectData(info, context, true);
        // Runs after SetObjectData so the participant lands on whichever model ended up in place.
        // When only non-model entries were found, that is a lazily created default.
        Model.Participant = CreatePersistenceParticipant();
    }

    // methods
    protected TModel CreateModel()
    {
        return new TModel();
    }

    public virtual void OnModelChanged()
    {
        Model.Participant = CreatePersistenceParticipant();
    }

    /// <summary>
    /// Hook for subclasses to choose which model is written for a given streaming context; the base
    /// writes the current model.
    /// </summary>
    protected virtual TModel ModelForContext(StreamingContext context)
    {
        return Model;
    }

    protected virtual TModel ModelFromXElement(XElement element, StreamingContext context)
    {
        var model = CreateModel();
        model.InnerElement = element;
        return model;
    }

    protected virtual IModelElementPersistenceParticipant CreatePersistenceParticipant() => null;

    /// <summary>
    /// Write runs first so subclasses can act on the writer before the model builds its element.
    /// The writer must also be a package IModelWriter, or the cast throws InvalidCastException.
    /// </summary>
    public virtual XElement CreateXElement(IXWriter writer, XName name = null)
    {
        Write(writer);

        var element = Model.CreateXElement((Zaldaren.Package.IModelWriter)writer);

        // A non-null name overrides the element name the model produced; for example, passing
        // "slide" yields a <slide> element.
        if (name != null)
        {
            element.Name = name;
        }

        return element;
    }

    protected virtual void Write(IXWriter writer)
    {
        
    }

    #region Serialization

    static class SerializationConstants
    {
        public const string Model = "model";
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        GetModelObjectData(info, context);
    }

    protected virtual void GetModelObjectData(SerializationInfo info, StreamingContext context)
    {
        // Stored under the "model" key, which SetObjectData later looks up to decide between the
        // model path and the per-entry path.
        Runtime.Serialization.Serialization.AddModel(info, SerializationConstants.Model, ModelForContext(context), context);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context, false);
    }

    private void SetObjectData(SerializationInfo info, StreamingContext context, bool isNew)
    {
        // A null result means no model entry was found, so every entry is passed to
        // LegacySetObjectData instead.
        var serializer = Runtime.Serialization.Serialization.TryGetModel<TModel>(info, SerializationConstants.Model);
        if (serializer != null)
        {
            SetModelObjectData(serializer, info, context, isNew);
        }
        else
        {
            LegacySetObjectData(info, context);
        }

        // Called on both paths, after the model or the individual entries have been applied.
        OnDeserializationComplete(EventArgs.Empty);
    }

    protected virtual void SetModelObjectData(ModelSerializer<TModel> modelSerializer, SerializationInfo info, StreamingContext context, bool isNew = false)
    {
        var m = modelSerializer.Model;
        // Same instance: the serializer copies its data into the existing model, and the
        // participant is recreated.
        if (model == m)
        {
            modelSerializer.CopyTo(m);

            OnModelChanged();
        }
        else
        {
            // During construction, or while no model exists yet, the deserialized instance is
            // taken over directly. Otherwise its contents are copied into the current instance
            // through SetModel.
            if (isNew || model == null)
            {
                model = m;
            }
            else
            {
                SetModel(m);
            }
        }
    }

    protected virtual void SetModel(TModel newModel)
    {
        // Keeps the existing instance and copies the new contents into it, then reattaches the
        // participant.
        Model.CopyFrom(newModel);
        OnModelChanged();
    }

    protected virtual void LegacySetObjectData(SerializationInfo info, StreamingContext context)
    {
        // One converter is fetched and shared by every entry's handler call.
        var c = Runtime.Serialization.Serialization.GetConverter(info);

        var enumerator = info.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // The per-entry return value is not used here.
            LegacySetObjectData(enumerator.Current, c, context);
        }
    }

    protected virtual bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // The base handles no entries and reports false for each.
        return false;
    }

    public virtual void OnDeserializationComplete(EventArgs e)
    {

    }

    public virtual void OnDeserialization(object sender)
    {

    }

    #endregion
}
