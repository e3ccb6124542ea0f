/*
 * Holds a lazily created ModelElement in an undoable object and persists it two ways: through
 * ISerializable under a "model" key, and as XML that the model builds itself, optionally renamed.
 * Every constructor except the parameterless one leaves the model with a freshly created
 * persistence participant. SetObjectData adopts or copies a serialized model, or walks individual
 * entries when no model is stored, and then calls OnDeserializationComplete.
 */
namespace Zaldaren.DataModel;

using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

public abstract class ModelItem<TModel> : UndoableObject, IModelItem, IModelElementProvider, IXElementCreator, ISerializable
    where TModel : ModelElement, new()
{
    /// <summary>
    /// Backing field for Model; null until first access or until a constructor or
    /// SetModelObjectData assigns it.
    /// </summary>
    [SerializationTestIgnore]
    TModel model;

    /// <summary>
    /// Creates a default model through the overridable CreateModel on first access. That model gets
    /// no participant until OnModelChanged runs.
    /// </summary>
    public TModel Model => model ??= CreateModel();

    ModelElement IModelElementProvider.Model => Model;

    // constructors
    protected ModelItem()
    {
    }

    protected ModelItem(TModel model)
    {
        this.model = model ?? throw new ArgumentNullException(nameof(model));
        this.model.Participant = CreatePersistenceParticipant();
    }

    protected ModelItem(XElement element, IXContext context)
    {
        model = new TModel
        {
            InnerElement = element
        };
        // Reads through Model, which at this point returns the instance just created.
        Model.Participant = CreatePersistenceParticipant();

        // context must be non-null here; the handler forwards the event sender to
        // OnDeserialization whenever the context raises Deserialized.
        context.Deserialized += (s, e) => OnDeserialization(s);
    }

    // inheritance
    protected ModelItem(SerializationInfo info, StreamingContext context)
    {
        // Passes isNew as true. When the model is still null, as it is in this constructor, the
        // deserialized model is adopted directly.
        SetObjectData(info, context, true);
        // Set after deserialization so it attaches to the final model, including a default one
        // created when only non-model entries were present.
        Model.Participant = CreatePersistenceParticipant();
    }

    // methods
    protected virtual TModel CreateModel()
    {
        return new TModel();
    }

    public virtual void OnModelChanged()
    {
        Model.Participant = CreatePersistenceParticipant();
    }

    protected virtual IModelElementPersistenceParticipant CreatePersistenceParticipant() => null;

    public XElement CreateElement(IXWriter writer)
    {
        // The writer must also be a package IModelWriter, or the cast throws InvalidCastException.
        return Model.CreateXElement((Zaldaren.Package.IModelWriter)writer);
    }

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
        // Writes under the "model" key, which SetObjectData looks for when reading back.
        Serialization.AddModel(info, SerializationConstants.Model, ModelForContext(context), context);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context, false);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context, bool isNew)
    {
        // A null serializer means the info has no model entry, so the per-entry
        // LegacySetObjectData path runs instead.
        var serializer = Serialization.TryGetModel<TModel>(info, SerializationConstants.Model);
        if (serializer != null)
        {
            SetModelObjectData(serializer, info, context, isNew);
        }
        else
        {
            LegacySetObjectData(info, context);
        }

        // Called after either path completes.
        OnDeserializationComplete(EventArgs.Empty);
    }

    protected virtual void SetModelObjectData(ModelSerializer<TModel> modelSerializer, SerializationInfo info, StreamingContext context, bool isNew = false)
    {
        var m = modelSerializer.Model;

        // Same instance: the serializer copies its data into it, and the participant is recreated.
        if (model == m)
        {
            modelSerializer.CopyTo(m);

            OnModelChanged();
        }
        else
        {
            // An existing model keeps its identity and receives a copy of the new contents. Only
            // when no model exists is the deserialized one taken over.
            if (model != null)
            {
                SetModel(m);
            }
            else
            {
                model = m;
            }
        }
    }

    protected virtual void SetModel(TModel newModel)
    {
        // Copies into the current instance instead of replacing it, then recreates the
        // participant.
        Model.CopyFrom(newModel);
        OnModelChanged();
    }

    protected virtual void LegacySetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The converter is obtained once and reused for every entry.
        var c = Serialization.GetConverter(info);

        var enumerator = info.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Each entry is offered to the per-entry overload; its bool result is not used.
            LegacySetObjectData(enumerator.Current, c, context);
        }
    }

    protected virtual bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // The base recognizes no entries.
        return false;
    }

    public virtual void OnDeserializationComplete(EventArgs e)
    {

    }


    public virtual void OnDeserialization(object sender)
    {

    }

    #endregion

    /// <summary>
    /// Unlike the disposable variant, no Write step runs first; the element comes straight from the
    /// model.
    /// </summary>
    public virtual XElement CreateXElement(IXWriter writer, XName name = null)
    {
        var element = CreateElement(writer);
        if (name != null)
        {
            // For example, passing "layer" renames whatever element the model produced to <layer>.
            element.Name = name;
        }

        return element;
    }
}
