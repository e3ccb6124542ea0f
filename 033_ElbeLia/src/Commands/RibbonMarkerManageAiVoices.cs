/*
 * Marker-ribbon variant of ManageAiVoicesCommand that adds no behavior of its own.
 */
using ElbeLia.Commands.Ai;

namespace ElbeLia.Commands
{
    class RibbonMarkerManageAiVoices : ManageAiVoicesCommand
    {
    }
}
