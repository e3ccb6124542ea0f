using Zaldaren.Bridgewater.Player.Objects.Data;

namespace Zaldaren.Design.Shapes;

public partial class ThreeSixtyDegreeImage
{
}
