/*
 * Lets the user pick one image effect plug-in for a layer and exposes that layer's matching effect
 * instance for editing. The plug-in list is loaded once for all instances. Choosing a plug-in adds
 * its effect to the layer when none of that type is present, and SelectedImageEffect finds the
 * effect by the plug-in's factory type.
 */
using System.Collections.Generic;
using System.Linq;
using GalriTia.GrfX.ImageFX;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.Common.UI.Base;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.bulkWaterMark.App.ViewModels {
	public class ImageFXViewModel : ViewModelBase {
		/// <summary>
		/// Shared by every instance and filled once by the static constructor.
		/// </summary>
		private static readonly List<IImageEffectPlugIn> _imageEffectPlugIns;
		#region Constructors

		static ImageFXViewModel() {
			_imageEffectPlugIns = Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IImageEffectPlugIn>();	
		}

		/// <summary>
		/// Without a layer, setting SelectedImageEffectPlugIn does nothing, so this instance stays
		/// without a selection.
		/// </summary>
		public ImageFXViewModel() {
		}

		public ImageFXViewModel(Layer layer) {
			_selectedLayer = layer;	
			var firstImageEffect = _selectedLayer.ImageFX.FirstOrDefault(i => i.IsVisible);
			if (firstImageEffect == null) {
				return;
			}

			// The plug-in whose factory type equals the first visible effect's type is
			// preselected; since that effect already exists, nothing is added. SingleOrDefault
			// throws if two plug-ins share that factory type.
			SelectedImageEffectPlugIn = _imageEffectPlugIns.SingleOrDefault(p => p.FactoryType == firstImageEffect.GetType());
		}

		#endregion
		
		private readonly Layer _selectedLayer;

		public Layer SelectedLayer {
			get { return _selectedLayer; }
		}

		public List<IImageEffectPlugIn> ImageEffectPlugIns {
			get { return _imageEffectPlugIns; }
		}

		private IImageEffectPlugIn _selectedImageEffectPlugIn;
		public IImageEffectPlugIn SelectedImageEffectPlugIn {
			get { return _selectedImageEffectPlugIn; }
			set {
				if (_selectedLayer == null) {
					return;
				}

				// The effect is added before the change notifications, so bindings that read
				// SelectedImageEffect already find it. Effects from earlier selections stay on the
				// layer.
				EnsureImageEffect(value);
				_selectedImageEffectPlugIn = value;
				OnNotifyPropertyChanged("SelectedImageEffectPlugIn");
				OnNotifyPropertyChanged("SelectedImageEffect");
			}
		}

		public ImageEffectBase SelectedImageEffect {
			get {
				if (_selectedImageEffectPlugIn != null) {
					// Gives the first effect on the layer of the chosen plug-in's type, or null
					// when no plug-in is chosen.
					return _selectedLayer.ImageFX.FirstOrDefault(
							i => i.GetType() == _selectedImageEffectPlugIn.FactoryType);
				}
				return null;
			}
		}

		private void EnsureImageEffect(IImageEffectPlugIn selectedImageEffectPlugIn) {
			// A null plug-in adds nothing, and an effect type already on the layer is not added a
			// second time.
			if (selectedImageEffectPlugIn != null && _selectedLayer.ImageFX.All(i => i.GetType() != selectedImageEffectPlugIn.FactoryType)) {
				_selectedLayer.ImageFX.Add(selectedImageEffectPlugIn.GetInstance<ImageEffectBase>());
			}
		}
	}
}
