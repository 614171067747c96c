namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Represents an attribution that shall be displayed when using an expression that belongs to that attribution.
  /// </summary>
  public class ExpressionAttribution
  {
    #region Members
    /// <summary>
    /// Initializes a new instance of the <see cref="ExpressionAttribution"/> class.
    /// </summary>
    /// <param name="name">Attribution name.</param>
    /// <param name="url">URL that shall be added to the name when displaying this attribution.</param>
    internal ExpressionAttribution(string name, string url)
    {
      // Name and URL are stored without checks, so either may be null or empty and display code
      // must cope with that; both stay fixed after construction.
      Name = name;
      Url = url;
    }
    #endregion
    #region Properties
    /// <summary>
    /// Gets the attribution name.
    /// </summary>
    /// <value>
    /// The attribution name.
    /// </value>
    public string Name { get; private set; }
    /// <summary>
    /// Gets the URL that shall be added to the name when displaying this attribution.
    /// </summary>
    /// <value>
    /// The attribution URL.
    /// </value>
    public string Url { get; private set; }
    #endregion
  }
}
