using System.ComponentModel;
using System.Xml.Serialization;

namespace GalriTia.Common.Base
{
	/// <summary>
	/// Base of observable objects: raises PropertyChanged while Notify is true.
	/// </summary>
	public class NotificationObject : INotifyPropertyChanged, INotificationObject
	{
		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Constructors

		public NotificationObject()
		{
			Notify = true;
		}

		#endregion

		#region Properties

		[XmlIgnore]
		public bool Notify { get; set; }

		#endregion

		#region Methods

		protected virtual void OnNotifyPropertyChanged(string propertyName)
		{
			if (!Notify)
				return;

			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Drops the subscribers; a memberwise clone must not share them with its original.
		/// </summary>
		internal void ClearPropertyChangedHandlers()
		{
			PropertyChanged = null;
		}

		#endregion
	}
}
