using Zaldaren.Bridgewater;

namespace Zaldaren.Bridgewater.Frame
{
}
