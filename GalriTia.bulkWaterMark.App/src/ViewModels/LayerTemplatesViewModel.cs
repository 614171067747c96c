namespace GalriTia.bulkWaterMark.App.ViewModels
{
    using System;
    using System.Collections.Generic;

    using GalriTia.Common.UI.Base;

    using GalriTia.GrfX.Framework.PlugIns.Interfaces;

    /// <summary>
    /// The layer templates view model.
    /// </summary>
    public class LayerTemplatesViewModel : ViewModelBase
    {
        #region Fields

        private readonly EditorViewModel _editorViewModel;

        /// <summary>
        /// Templates are read from the plug-in on every access, so the list reflects whatever the
        /// plug-in holds at that moment.
        /// </summary>
        private readonly ITemplateableLayerPlugIn _templateableLayerPlugIn;

        /// <summary>
        /// Null means no template is selected.
        /// </summary>
        private ILayerTemplate _selectedLayerTemplate;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerTemplatesViewModel"/> class. 
        /// </summary>
        /// <param name="editorViewModel">
        /// The editor view model.
        /// </param>
        /// <param name="templateableLayerPlugIn">
        /// The templateable layer plug in.
        /// </param>
        public LayerTemplatesViewModel(EditorViewModel editorViewModel, ITemplateableLayerPlugIn templateableLayerPlugIn)
        {
            this._editorViewModel = editorViewModel;
            this._templateableLayerPlugIn = templateableLayerPlugIn;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when a layer template is selected or deselected.
        /// </summary>
        public event EventHandler SelectedLayerTemplateChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the editor view model.
        /// </summary>
        public EditorViewModel EditorViewModel
        {
            get
            {
                return this._editorViewModel;
            }
        }

        /// <summary>
        /// Gets the collection of layer templates.
        /// </summary>
        public IEnumerable<ILayerTemplate> Templates
        {
            get
            {
                return this._templateableLayerPlugIn.Templates;
            }
        }

        /// <summary>
        /// Gets or sets the selected layer template.
        /// </summary>
        public ILayerTemplate SelectedLayerTemplate
        {
            get
            {
                return this._selectedLayerTemplate;
            }
            // The event fires on every assignment, even when the same template or null is set
            // again, so handlers must tolerate repeats.
            set
            {
                this._selectedLayerTemplate = value;

                if (this.SelectedLayerTemplateChanged != null)
                {
                    this.SelectedLayerTemplateChanged(this, EventArgs.Empty);
                }
            }
        }

        #endregion
    }
}
