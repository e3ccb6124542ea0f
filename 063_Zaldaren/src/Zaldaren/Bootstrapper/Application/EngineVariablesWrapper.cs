/*
 * Adapts the WiX bootstrapper engine's Variables<T> collection to the IEngineVariables<T>
 * interface, so code can read and write engine variables through that interface. The indexer and
 * Contains pass every call unchanged to the wrapped collection.
 */
using System;
using static Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine;

namespace Zaldaren.Bootstrapper.Application
{
    #region Usings

    #endregion

    internal sealed class EngineVariablesWrapper<T> : IEngineVariables<T>
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor without a null check, so a null collection fails on first
        /// use.
        /// </summary>
        private readonly Variables<T> variables;

        #endregion

        #region Constructors

        public EngineVariablesWrapper(Variables<T> variables) => this.variables = variables;

        #endregion

        #region Properties

        public T this[string name]
        {
            get => variables[name];
            set => variables[name] = value;
        }

        #endregion

        #region Methods

        public bool Contains(string name) => variables.Contains(name);

        #endregion
    }
}
