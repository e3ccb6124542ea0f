/*
 * Decides whether a control needs a fresh default string variable and, if so, creates one named
 * after the shape type and registers it in the project's variables.
 */
namespace Zaldaren.Design.Shapes.Controls;

using System;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

public class ControlDefaultVariableCreator(IVariables projectVariables)
    {
        private readonly IVariables projectVariables = projectVariables;

        /// <summary>
        /// Returns a new variable when the guid names no variable, or names one already in use; an
        /// existing, unused variable yields null.
        /// </summary>
        public IVariable CreateDefaultVariableForControl(Guid currentVariableGuid, string shapeTypeName, string defaultValue)
        {
            // If the guid is not valid
            if (this.projectVariables.GetVariableByGuid(currentVariableGuid) == null || this.VariableGuidIsInUse(currentVariableGuid))
            {
                var variable = new Variable(this.GetNewVariableName(shapeTypeName), VariableDataType.String, defaultValue, Guid.Empty, VariableType.User);
                this.projectVariables.Add(variable);
                return variable;
            }

            return null;
        }

        private string GetNewVariableName(string shapeTypeName)
        {
            string name = CommonUtils.StripLineBreaks(shapeTypeName);
            return this.projectVariables.GetNextVariableName(name);
        }

        public bool VariableGuidIsInUse(Guid variableGuid)
        {
            var variable = this.projectVariables.GetVariableByGuid(variableGuid);
            // In use means the variable exists and has at least one entry in its use list.
            return variable != null && this.projectVariables.UseListForVariable(variable).Count > 0;
        }
    }
