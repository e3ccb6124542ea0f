/*
 * File dialog messages numbered from WM_USER (0x0400) plus an offset; CDM_FIRST and CDM_GETSPEC
 * share 0x0464, CDM_LAST is 0x04C8.
 */
namespace Zaldaren.Runtime.InteropServices;

public enum CommonDialogMessages
{
    CDM_FIRST = 0x0400 + 100,
    CDM_LAST = 0x0400 + 200,
    CDM_GETSPEC = 0x0400 + 100,
    CDM_GETFILEPATH = 0x0400 + 101,
    CDM_GETFOLDERPATH = 0x0400 + 102,
    CDM_GETFOLDERLIST = 0x0400 + 103,
    CDM_SETCONTROLTEXT = 0x0400 + 104,
    CDM_HIDECONTROL = 0x0400 + 105,
    CDM_SETDEFEXT = 0x0400 + 106
}
