using System;

namespace GalriTia.Common.Base
{
	/// <summary>
	/// Lazily creates one T per closed type on first access; T needs a public parameterless
	/// constructor for Activator.CreateInstance.
	/// </summary>
	public class Singleton<T> where T : Singleton<T>
	{
		#region Fields

		private static object _initLock = new object();
		private static T _instance;
		private static volatile bool _created;

		#endregion

		#region Properties

		public static T Instance
		{
			get
			{
				// Other threads wait until OnCreated has run; the creating thread itself may reach
				// the instance from inside OnCreated.
				if (!_created)
				{
					lock (_initLock)
					{
						// Checked again inside the lock so two threads racing past the first check
						// create only one instance.
						if (_instance == null)
						{
							_instance = Activator.CreateInstance<T>();
							_instance.OnCreated();
							_created = true;
						}
					}
				}
				return _instance;
			}
		}

		#endregion

		#region Methods

		public static T GetInstance()
		{
			return Instance;
		}

		public static void Create()
		{
			GetInstance();
		}

		protected virtual void OnCreated()
		{
		}

		/// <summary>
		/// Nothing to release here; singletons that hold resources override it.
		/// </summary>
		public virtual void Dispose()
		{
		}

		#endregion
	}
}
