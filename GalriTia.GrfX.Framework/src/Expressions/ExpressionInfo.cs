using System.Collections.Generic;
using System.Linq;

namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Describes an expression text.
  /// </summary>
  public sealed class ExpressionInfo
  {
    #region Members
    /// <summary>
    /// Initializes a new instance of the <see cref="ExpressionInfo"/> class.
    /// </summary>
    /// <param name="contextName">Name of the context that owns the expression.</param>
    /// <param name="name">Name of the expression.</param>
    /// <param name="parameters">Parameters of the expression.</param>
    internal ExpressionInfo(string contextName, string name, IEnumerable<string> parameters)
    {
      // Both names are kept as given, without null checks.
      ContextName = contextName;
      Name = name;
      // The parameters are copied into a read-only list so later changes to the caller's sequence
      // do not show here; a null sequence throws at this point.
      Parameters = parameters.ToList().AsReadOnly();
    }
    #endregion
    #region Properties
    /// <summary>
    /// Gets the name of the context that owns the expression.
    /// </summary>
    /// <value>
    /// The name of the context.
    /// </value>
    public string ContextName { get; private set; }
    /// <summary>
    /// Gets the name of the expression.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name { get; private set; }
    /// <summary>
    /// Gets the parameters.
    /// </summary>
    /// <value>
    /// The parameters.
    /// </value>
    public System.Collections.ObjectModel.ReadOnlyCollection<string> Parameters { get; private set; }
    #endregion
  }
}
