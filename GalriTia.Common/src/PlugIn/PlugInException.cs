using System;

namespace GalriTia.Common.PlugIn
{
  /// <summary>
  /// This exception is thrown when something fails during the plugin's initialization.
  /// </summary>
  public class PlugInException : Exception
  {
    /// <summary>
    /// Gets or sets the type of the class that caused the exception.
    /// </summary>
    public Type Type { get; private set; }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="type">The type of the plug in.</param>
    public PlugInException (string message, Type type)
      : base (message)
    {
      // The plug-in type the failure relates to; may be null if the caller passes null.
      Type = type;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="type">The type of the plug in.</param>
    /// <param name="innerException">An inner exception that may contain more detailed information in a stack trace.</param>
    public PlugInException (string message, Type type, Exception innerException)
      : base (message, innerException)
    {
      Type = type;
    }
  }
}
