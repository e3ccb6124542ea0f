/*
 * Translates a shape state's display name into the underscore-prefixed key used for player
 * variables, matching names exactly and case-sensitively; a name not in the table, including null,
 * comes back unchanged.
 */
namespace Zaldaren.Design
{
    internal static class ShapeStatesToPlayerUtilsVarConverter
    {
        /// <summary>
        /// Reads Name, so a null shapeState throws before the lookup.
        /// </summary>
        internal static string Convert(IShapeStateInfo shapeState)
            => Convert(shapeState.Name);

        internal static string Convert(string shapeStateName)
        {
            return shapeStateName switch
                   {
                       "Normal"        => "_default",
                       "Hover"         => "_hover",
                       "Down"          => "_down",
                       "Visited"       => "_visited",
                       "Disabled"      => "_disabled",
                       "Selected"      => "_checked",
                       "Drag Over"     => "_dragover",
                       "Drop Correct"  => "_dropcorrect",
                       "Drop Incorrect"=> "_dropincorrect",
                       "Review"        => "_review",
                       _               => shapeStateName
                   };
        }
    }
}
