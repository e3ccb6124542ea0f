/*
 * Builds the protocol Tool description for a tool object by finding its attribute-marked method
 * and handing that method to the MCP server library.
 */
using System;
using System.Reflection;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;

namespace ElbeLia.Agent.Mcp
{
    internal static class McpToolDefinitionFactory
    {
        public static Tool Create(object target)
        {
            // Only public instance methods declared on the target's own type are searched, so an
            // attributed method inherited from a base class is not found.
            var method = Array.Find(target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly), candidate =>
                candidate.GetCustomAttribute<McpServerToolAttribute>() != null);
            if (method == null)
            {
                throw new InvalidOperationException("Could not find an MCP tool method on " + target.GetType().FullName + ".");
            }

            var tool = McpServerTool.Create(method, target);
            return tool.ProtocolTool;
        }
    }
}
