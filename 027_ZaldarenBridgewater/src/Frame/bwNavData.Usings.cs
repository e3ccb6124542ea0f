using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Frame
{
}
