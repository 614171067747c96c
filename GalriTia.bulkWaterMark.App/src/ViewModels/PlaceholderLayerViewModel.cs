using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// View model of a placeholder with its content <see cref="Layer"/>.
    /// </summary>
    public class PlaceholderLayerViewModel : LayerViewModel
    {
        /// <summary>
        /// Shows the placeholder's content layer; throws if the placeholder has no content.
        /// </summary>
        public PlaceholderLayerViewModel(Placeholder placeholder)
            : base(placeholder.ContentLayer)
        {
            Placeholder = placeholder;
        }

        #region Properties

        public Placeholder Placeholder { get; private set; }

        #endregion
    }
}
