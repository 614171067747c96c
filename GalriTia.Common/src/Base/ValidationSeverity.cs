namespace GalriTia.Common.Base
{
  /// <summary>
  /// Severity of a validation result.
  /// </summary>
  public enum ValidationSeverity
  {
    /// <summary>
    /// Ordered from most to least severe.
    /// </summary>
    Error,
    Warning,
    Info
  }
}
