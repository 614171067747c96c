namespace GalriTia.Common.Base
{
  /// <summary>
  /// Describes, whether this was an event from some property, or from a collection.
  /// </summary>
  public enum PropertyObjectChangedSenderType
  {
    /// <summary>
    /// Property means the change came from a single property; Collection means it came from a
    /// collection.
    /// </summary>
    Property,
    Collection
  }

  /// <summary>
  /// Notification level of object changed event.
  /// </summary>
  public enum PropertyObjectChangedNotificationLevel
  {
    /// <summary>
    /// Controls which change events are raised; Mute suppresses them and Force raises them.
    /// </summary>
    PropertyObjectChanged,
    NotifyPropertyChangedOnly,
    Mute,
    Force,
    /// <summary>
    /// None only stores the value: no OnPropertySet, no events, no dirty flag. Size stores it and
    /// raises PropertyChanged only, without OnPropertySet.
    /// </summary>
    None,
    Size
  }

  public delegate void PropertyObjectChangedEventHandler( object sender, PropertyObjectChangedEventArgs e );
}
