/*
 * Activation options, each a distinct power of two. For example, Machine | Silent gives 0x11.
 */
using System;

namespace Zaldaren.Internal.Security.RightsManagement;

[Flags]
internal enum ActivationFlags : uint
{
    Machine = 0x1u,
    GroupIdentity = 0x2u,
    Temporary = 0x4u,
    Cancel = 0x8u,
    Silent = 0x10u,
    SharedGroupIdentity = 0x20u,
    Delayed = 0x40u
}
