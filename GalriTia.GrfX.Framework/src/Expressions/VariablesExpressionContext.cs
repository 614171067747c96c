/*
 * Context holding a name-to-value dictionary that SetExpression writes and GetExpression reads.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using System;
    using System.Collections.Generic;

    using GalriTia.Common.Localization;

    [LocalizedObject("Expressions.Variables")]
    public class VariablesExpressionContext : ExpressionContext
    {
        private Dictionary<string, Object> _variables;

        /// <summary>
        /// Each data reset replaces the dictionary with a new empty one, so variables set before a
        /// reset are gone afterwards.
        /// </summary>
        protected override void OnDataReset()
        {
            this._variables = new Dictionary<string, object>();
        }

        public Dictionary<string, object> Variables
        {
            get { return this._variables; }
        }
    }
}
