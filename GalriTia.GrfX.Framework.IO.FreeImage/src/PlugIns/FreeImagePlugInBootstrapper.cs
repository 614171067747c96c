/*
 * Plug-in startup hook that refuses to initialise when the native FreeImage library cannot be
 * used; shutdown does nothing.
 */
using FreeImageAPI;
using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns
{
	public class FreeImagePlugInBootstrapper : IPlugInBootstrapper
	{
		#region IPlugInBootstrapper implementation

		public void OnInit()
		{
		    if (!FreeImageAPI.FreeImage.IsAvailable())
		    {
				throw new System.Exception("FreeImage is not available!");
		    }
		}

		public void OnShutdown()
		{
		}

		#endregion
	}
}
