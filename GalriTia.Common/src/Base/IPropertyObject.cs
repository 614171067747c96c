using System;

namespace GalriTia.Common.Base
{
  /// <summary>
  /// This is the base interface of property objects.
  /// </summary>
  public interface IPropertyObject : ICloneable, IDisposable, INotificationObject
  {
    /// <summary>
    /// Whether instance is disposed, or not.
    /// Checking this value is the best way to make sure, that you do not try to work with disposed objects just by mistake.
    /// </summary>
    bool IsDisposed { get; }
  }
}
