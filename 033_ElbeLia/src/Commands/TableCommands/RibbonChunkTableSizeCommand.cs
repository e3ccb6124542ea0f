/*
 * Table-specific type for the size group, inheriting all behaviour unchanged.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands.TableCommands;
public sealed class RibbonChunkTableSizeCommand : RibbonChunkSizeCommand{}
