/*
 * A serializable 3D rotation extender that exposes rotation, perspective, text-flatness and
 * ground-distance values stored in a Rotation3DModel. Each float setter first clamps its value
 * into a fixed range. It ignores changes within 1e-05 of the stored value. Otherwise it goes
 * through RegisterUndo with a lambda that writes the value into the model and calls Change(false).
 * Reset, CreateModelForCopy and LegacySetObjectData read and write the model fields directly
 * rather than through these setters. CopyFrom hands a source's model to an inherited copy routine.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Properties;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel;

/// <summary>
/// Represents an extender for rotation actions.
/// </summary>
[Serializable]
public sealed class Rotation3D : AppearanceExtenderProvider<Rotation3DModel>, IRotation3D
    {
    /// <summary>
    /// Specifies the rotation around x axis in degree. Value should range from 0 to 359.9 degree.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute( "xAxis" )]
    public float XAxis
        {
        get { return Model.XAxis; }
        set
            {
            // The value is clamped into the range 0 to 359.9, so 400 becomes 359.9 and -10 becomes
            // 0 before the comparison below.
            MathEx.Constrain( ref value, 0f, 359.9f );
            // The comparison uses a tolerance of 1e-05, so setting 10.000001 over a stored 10
            // registers nothing; the YAxis, ZAxis, Perspective and GroundDistance setters follow
            // the same clamp, compare and register pattern.
            if ( FloatingPointHelper.NotEqual( Model.XAxis, value, 1e-05 ) )
                this.RegisterUndo( oldValue =>
                    {
                    // The lambda parameter is the value to apply, so the same lambda writes the
                    // model both for the new value and for any value RegisterUndo passes back
                    // later.
                    Model.XAxis = oldValue;
                    Change( false );
                    }, () => Model.XAxis.Value, value, "XAxis" );
            }
        }

    /// <summary>
    /// Specifies the rotation around y axis in degree. Value should range from 0 to 359.9 degree.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute( "yAxis" )]
    public float YAxis
        {
        get { return Model.YAxis; }
        set
            {
            MathEx.Constrain( ref value, 0f, 359.9f );
            if ( FloatingPointHelper.NotEqual( Model.YAxis, value, 1e-05 ) )
                {
                this.RegisterUndo( oldValue =>
                    {
                    Model.YAxis = oldValue;
                    Change( false );
                    }, () => Model.YAxis.Value, value, "YAxis" );
                }
            }
        }

    /// <summary>
    /// Specifies the rotation around z axis in degree. Value should range from 0 to 359.9 degree.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute( "zAxis" )]
    public float ZAxis
        {
        get { return Model.ZAxis; }
        set
            {
            MathEx.Constrain( ref value, 0f, 359.9f );
            if ( FloatingPointHelper.NotEqual( Model.ZAxis, value, 1e-05 ) )
                {
                this.RegisterUndo( oldValue =>
                    {
                    Model.ZAxis = oldValue;
                    Change( false );
                    }, () => Model.ZAxis.Value, value, "ZAxis" );
                }
            }
        }

    /// <summary>
    /// Gets or sets the perspective. Value should range from 0 to 120 degree
    /// </summary>
    [System.Xml.Serialization.XmlAttribute( "perspective" )]
    public float Perspective
        {
        get { return Model.Perspective; }
        set
            {
            // Perspective has its own range of 0 to 120, so a request of 150 is stored as 120.
            MathEx.Constrain( ref value, 0f, 120f );
            if ( FloatingPointHelper.NotEqual( Model.Perspective, value, 1e-05 ) )
                {
                this.RegisterUndo( oldValue =>
                    {
                    Model.Perspective = oldValue;
                    Change( false );
                    }, () => Model.Perspective.Value, value, "Perspective" );
                }
            }
        }

    /// <summary>
    /// Gets or sets whether to keep the text flat.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute( "keepTextFlat" )]
    public bool KeepTextFlat
        {
        get { return Model.KeepTextFlat; }
        // Unlike the float setters, there is no range clamp or tolerance check here; the value and
        // a getter for the current model value go straight to a different RegisterUndo overload.
        set { this.RegisterUndo( () => Model.KeepTextFlat, value, "KeepTextFlat" ); }
        }

    /// <summary>
    /// Gets or sets the distance between the shape and the ground.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute( "groundDistance" )]
    public float GroundDistance
        {
        get { return Model.GroundDistance; }
        set
            {
            // Ground distance is the only value here that may be negative, and it is clamped to
            // the range -4000 to 4000.
            MathEx.Constrain( ref value, -4000f, 4000f );
            if ( FloatingPointHelper.NotEqual( Model.GroundDistance, value, 1e-05 ) )
                {
                this.RegisterUndo( oldValue =>
                    {
                    Model.GroundDistance = oldValue;
                    Change( false );
                    }, () => Model.GroundDistance.Value, value, "GroundDistance" );
                }
            }
        }

    /// <inheritdoc />
    public override string UndoActionName => Properties.Resources.ThreeDTransactionName;
    
    #region Constructors
    
    private Rotation3D()
        {
        }

    /// <inheritdoc />
    public Rotation3D( Rotation3DModel model, IAppearance appearance ) : base( model, appearance )
        {
        }

    /// <inheritdoc />
    private Rotation3D( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
        }
    #endregion
    #region Methods

    /// <inheritdoc />
    public override void Reset()
        {
        // The base reset runs first. After it, all six values are zeroed or cleared directly on
        // the model, so the setters' clamping and undo registration are not involved here.
        base.Reset();

        Model.XAxis = 0;
        Model.YAxis = 0;
        Model.ZAxis = 0;
        Model.Perspective = 0;
        Model.KeepTextFlat = false;
        Model.GroundDistance = 0;
        }

    /// <inheritdoc />
    protected internal override Rotation3DModel CreateModelForCopy()
        {
        // The cloned model then has all six values written from this object's getters, so the copy
        // carries the values as this extender reports them.
        var model = Model.Clone( true ) as Rotation3DModel;
        model.XAxis = XAxis;
        model.YAxis = YAxis;
        model.ZAxis = ZAxis;
        model.Perspective = Perspective;
        model.KeepTextFlat = KeepTextFlat;
        model.GroundDistance = GroundDistance;
        return model;
        }
    #endregion
    
    #region Serialization

    /// <summary>
        /// Constants used to serialize this object.
        /// </summary>
        private static class SerializationConstants
            {
            /// <summary>
            /// These lowercase keys are used only for legacy serialization data and differ from the
            /// camelCase names in the XmlAttribute attributes above, such as "xAxis".
            /// </summary>
            public const string XAxis = "xaxis";
            public const string YAxis = "yaxis";
            public const string ZAxis = "zaxis";
            public const string Perspective = "perspective";
            public const string KeepTextFlat = "keeptextflat";
            public const string GroundDistance = "grounddistance";
            }
        
        /// <inheritdoc />
        protected override void LegacySetObjectData( SerializationInfo info, StreamingContext context )
            {
            // Each read passes the current model value as the fallback argument.
            Model.XAxis = info.GetSingle( SerializationConstants.XAxis, Model.XAxis );
            Model.YAxis = info.GetSingle( SerializationConstants.YAxis, Model.YAxis );
            Model.ZAxis = info.GetSingle( SerializationConstants.ZAxis, Model.ZAxis );
            Model.Perspective = info.GetSingle( SerializationConstants.Perspective, Model.Perspective );
            Model.KeepTextFlat = info.GetBoolean( SerializationConstants.KeepTextFlat, Model.KeepTextFlat );
            Model.GroundDistance = info.GetSingle( SerializationConstants.GroundDistance, Model.GroundDistance );
            }
        #endregion

        /// <summary>
        /// Copies all data from source
        /// </summary>
        public void CopyFrom( Rotation3D source )
        {
        // A null source is ignored and leaves this object unchanged.
        if ( source == null )
            return;
        // Only the source's model is passed on, to the CopyFrom overload that takes a model.
        CopyFrom( source.Model );
        }
    }
