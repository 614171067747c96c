namespace GalriTia.Common.Base
{
  /// <summary>
  /// An object, that implements this interface, has a property to specify, whether property changed events should be
  /// sent, or not.
  /// </summary>
  public interface INotificationObject
  {
    /// <summary>
    /// Specifies, whether object sends notifications, or not.
    /// </summary>
    bool Notify { get; set; }
  }
}
