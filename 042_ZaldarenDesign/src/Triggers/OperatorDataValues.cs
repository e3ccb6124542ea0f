/*
 * Answers questions about Operators members by reading the OperatorDataAttribute placed on each
 * enum field through reflection: which variable data types an operator applies to, and whether it
 * is conditional. Every query looks up the field whose name matches op.ToString() and uses only
 * the first attribute found. An operator with no attribute counts as unsupported and not
 * conditional.
 */
using System.Linq;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers;

public sealed class OperatorDataValues
{
    /// <summary>
    /// Returns every OperatorDataAttribute declared on the field, excluding inherited ones, for
    /// callers that need more than the first.
    /// </summary>
    public static OperatorDataAttribute[] GetSettings( Operators op )
    {
        return op.GetType().GetField( op.ToString() ).GetCustomAttributes( typeof (OperatorDataAttribute), false ) as OperatorDataAttribute[];
    }

    public static bool UsedForBool( Operators op )
    {
        OperatorDataAttribute[] attribs = op.GetType().GetField( op.ToString() ).GetCustomAttributes( typeof (OperatorDataAttribute), false ) as OperatorDataAttribute[];

        if ( attribs.Length == 0 )
            return false;
        return ContainsVarDataType( VariableDataType.Boolean, attribs[ 0 ] );
    }

    public static bool UsedForInt( Operators op )
    {
        OperatorDataAttribute[] attribs = op.GetType().GetField( op.ToString() ).GetCustomAttributes( typeof (OperatorDataAttribute), false ) as OperatorDataAttribute[];

        if ( attribs.Length == 0 )
            return false;
        return ContainsVarDataType( VariableDataType.Number, attribs[ 0 ] );
    }

    public static bool UsedForString( Operators op )
    {
        OperatorDataAttribute[] attribs = op.GetType().GetField( op.ToString() ).GetCustomAttributes( typeof (OperatorDataAttribute), false ) as OperatorDataAttribute[];

        if ( attribs.Length == 0 )
            return false;
        return ContainsVarDataType( VariableDataType.String, attribs[ 0 ] );
    }

    /// <summary>
    /// True only when the attribute's VariableDataType list holds vtype; an empty list gives false.
    /// </summary>
    public static bool ContainsVarDataType( VariableDataType vtype, OperatorDataAttribute attribs )
    {
        return attribs.VariableDataType.Length != 0 && attribs.VariableDataType.Any( val => val == vtype );
    }

    public static bool IsConditional( Operators op )
    {
        OperatorDataAttribute[] attribs = op.GetType().GetField( op.ToString() ).GetCustomAttributes( typeof (OperatorDataAttribute), false ) as OperatorDataAttribute[];

        if ( attribs.Length == 0 )
            return false;
        return attribs[ 0 ].Conditional;
    }

    /// <summary>
    /// True when any of vdtypes is listed on the first attribute. For example, {Boolean, String}
    /// checked against an attribute listing {Number, String} gives true, and an empty vdtypes gives
    /// false.
    /// </summary>
    public static bool ContainsVarDataType( VariableDataType[] vdtypes, Operators op )
    {
        var opType = op.GetType();
        var field = opType.GetField( op.ToString() );
        
        var attributes = field.GetCustomAttributes( typeof (OperatorDataAttribute), false ) as OperatorDataAttribute[];
        
        if (attributes.Length == 0)
            return false;
        return vdtypes.Any( vtype => ContainsVarDataType( vtype, attributes[ 0 ] ) );
    }
}
