using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.bulkWaterMark.App.UserControls
{
    /// <summary>
    /// The watermark position of the selected layer group with a live preview of the selected (or
    /// first) batch image. It keeps a WatermarkSettingsViewModel for its profile while loaded.
    /// </summary>
    public partial class WatermarkSettingsControl : UserControl
    {
        public static readonly DependencyProperty ProfileProperty = DependencyProperty.Register(
            "Profile", typeof(WatermarkProfile), typeof(WatermarkSettingsControl), new PropertyMetadata(null, (d, e) => ((WatermarkSettingsControl)d).CreateViewModel()));

        public static readonly DependencyProperty BatchImageViewModelsProperty = DependencyProperty.Register(
            "BatchImageViewModels", typeof(IEnumerable<BatchImageViewModel>), typeof(WatermarkSettingsControl), new PropertyMetadata(null, OnBatchImageViewModelsChanged));

        public static readonly DependencyProperty SelectedLayerGroupProperty = DependencyProperty.Register(
            "SelectedLayerGroup", typeof(LayerGroup), typeof(WatermarkSettingsControl), new PropertyMetadata(null));

        private WatermarkSettingsViewModel _viewModel;

        public WatermarkSettingsControl()
        {
            InitializeComponent();
            Loaded += (s, e) => CreateViewModel();
            Unloaded += (s, e) => DisposeViewModel();
        }

        public WatermarkProfile Profile
        {
            get { return (WatermarkProfile)GetValue(ProfileProperty); }
            set { SetValue(ProfileProperty, value); }
        }

        public IEnumerable<BatchImageViewModel> BatchImageViewModels
        {
            get { return (IEnumerable<BatchImageViewModel>)GetValue(BatchImageViewModelsProperty); }
            set { SetValue(BatchImageViewModelsProperty, value); }
        }

        public LayerGroup SelectedLayerGroup
        {
            get { return (LayerGroup)GetValue(SelectedLayerGroupProperty); }
            set { SetValue(SelectedLayerGroupProperty, value); }
        }

        private void CreateViewModel()
        {
            DisposeViewModel();
            if (Profile == null || !IsLoaded)
                return;
            _viewModel = new WatermarkSettingsViewModel(this, Profile);
            Root.DataContext = _viewModel;
            UpdatePreviewImage();
        }

        private void DisposeViewModel()
        {
            if (_viewModel == null)
                return;
            Root.DataContext = null;
            _viewModel.Dispose();
            _viewModel = null;
        }

        private static void OnBatchImageViewModelsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (WatermarkSettingsControl)d;
            var oldItems = e.OldValue as INotifyCollectionChanged;
            if (oldItems != null)
                oldItems.CollectionChanged -= control.OnBatchImagesChanged;
            var newItems = e.NewValue as INotifyCollectionChanged;
            if (newItems != null)
                newItems.CollectionChanged += control.OnBatchImagesChanged;
            control.OnBatchImagesChanged(null, null);
        }

        private void OnBatchImagesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (BatchImageViewModels != null)
            {
                foreach (BatchImageViewModel batchImage in BatchImageViewModels)
                {
                    batchImage.PropertyChanged -= OnBatchImagePropertyChanged;
                    batchImage.PropertyChanged += OnBatchImagePropertyChanged;
                }
            }
            UpdatePreviewImage();
        }

        private void OnBatchImagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
                UpdatePreviewImage();
        }

        /// <summary>
        /// The preview shows the first selected image, else the first image of the list.
        /// </summary>
        private void UpdatePreviewImage()
        {
            if (_viewModel == null)
                return;
            BatchImageViewModel batchImage = BatchImageViewModels == null ? null
                : BatchImageViewModels.FirstOrDefault(b => b.IsSelected) ?? BatchImageViewModels.FirstOrDefault();
            if (batchImage == null)
            {
                if (_viewModel.PreviewFilename != null)
                    _viewModel.ClearPreviewImage();
            }
            else if (_viewModel.PreviewFilename != batchImage.BatchImage.Filename)
            {
                _viewModel.AddPreviewImage(batchImage.BatchImage.Filename);
            }
        }
    }
}
