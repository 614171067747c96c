using System.Runtime.InteropServices;

namespace GalriTia.Common.Html
{
	public static class HtmlHelper
	{
		#region Fields

		private const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
		private const int SET_FEATURE_ON_PROCESS = 0x00000002;

		#endregion

		#region Methods

		/// <summary>
		/// Turns off the click sound that the browser control plays on every navigation, for this
		/// process.
		/// </summary>
		public static void DisableSound()
		{
			CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, true);
		}

		[DllImport("urlmon.dll")]
		private static extern int CoInternetSetFeatureEnabled(int featureEntry, int flags, bool enable);

		#endregion
	}
}
