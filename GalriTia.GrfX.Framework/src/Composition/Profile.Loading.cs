using System.IO;
using System.Linq;
using GalriTia.Common.Extensions;
using GalriTia.Common.UI.UndoRedo;
using GalriTia.GrfX.Framework.Helpers;

namespace GalriTia.GrfX.Framework.Composition
{
	public abstract partial class Profile
	{
		/// <summary>
		/// Reads a profile that Save wrote. Loading leaves no undo step and the profile unchanged
		/// (not dirty).
		/// </summary>
		protected static T FromStream<T>(Stream stream) where T : Profile
		{
			using (new UndoRedoTransaction(true))
			{
				T profile = (T)SerializationHelper.GetSerializer<T>().Deserialize(stream);
				// XmlSerializer adds the stored groups to the one that the constructor made.
				if (profile.LayerGroups.Count > 1)
				{
					profile.LayerGroups.RemoveAt(0);
				}
				profile.Layers.ToList().ForEach(delegate(Layer l)
				{
					l.UpdatePlaceholdersAfterLoad();
				});
				profile.LayerGroups.ForEach(ProfileReadyLayers<T>);
				profile.CheckFonts();
				profile.AcceptChanges();
				return profile;
			}
		}
	}
}
