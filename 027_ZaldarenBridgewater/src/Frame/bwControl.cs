using System.Xml.Serialization;

using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects.Data;

namespace Zaldaren.Bridgewater.Frame
{
}
