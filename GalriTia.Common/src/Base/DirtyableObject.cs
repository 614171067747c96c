/*
 * Keeps a dirty flag whose setter raises OnIsDirtyChanged and an IsDirty notification only on a
 * real change; subclasses can derive the reported value by overriding OnGetIsDirty.
 */
using System.Xml.Serialization;

namespace GalriTia.Common.Base
{
	public class DirtyableObject : NotificationObject
	{
		#region Fields

		private bool _isDirty;

		#endregion

		#region Properties

		[XmlIgnore]
		public virtual bool IsDirty
		{
			get { return OnGetIsDirty(); }
			set
			{
				if (_isDirty == value)
					return;

				_isDirty = value;
				OnIsDirtyChanged();
				OnNotifyPropertyChanged("IsDirty");
			}
		}

		protected virtual bool OnGetIsDirty()
		{
			return _isDirty;
		}

		protected virtual void OnIsDirtyChanged()
		{
		}

		#endregion
	}
}
