namespace GalriTia.bulkWaterMark.App.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Common.UI.Base;
    using GrfX.Framework.Composition.Interfaces;
    using ViewModels;

    /// <summary>
    /// Joins the editor's selection and the layer list: values[0] is the ProfileViewModel, values[1]
    /// the selected composition object, which becomes its item in the list. Back, a picked item
    /// gives its composition object; the list itself is left as it is, and an emptied selection
    /// changes nothing.
    /// </summary>
    public class CompositionObjectToViewModelConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var profileViewModel = values[0] as ProfileViewModel;
            var compositionObject = values[1] as IProfileEditorCompositionObject;
            if (profileViewModel == null || compositionObject == null)
            {
                return null;
            }
            return profileViewModel.GetViewModelForCompositionObject(compositionObject);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            var viewModel = value as IViewModel;
            return new[] { Binding.DoNothing, viewModel != null ? viewModel.Model : Binding.DoNothing };
        }
    }
}
