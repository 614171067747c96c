/*
 * Ties an IViewModel's Load and Unload calls to a FrameworkElement's lifetime and DataContext.
 * Setting ViewModelType creates the view model, makes it the DataContext, hands it the previous
 * DataContext as its Model and then sets LoadUnload. The LoadUnload change handler hooks Loaded,
 * Unloaded and DataContextChanged. Each view model's Initialized flag pairs the calls: Load runs
 * only when the flag is false and Unload only when it is true, so repeated load or context events
 * do not call either twice in a row.
 */
using System;
using GalriTia.Common.UI.Base;
using System.Windows;
using GalriTia.Common.Localization;

namespace GalriTia.Common.UI.Behaviors
{
    public static class ViewModelBehavior
    {
        public static readonly DependencyProperty LoadUnloadProperty =
            DependencyProperty.RegisterAttached("LoadUnload", typeof(bool), typeof(ViewModelBehavior), new FrameworkPropertyMetadata(false, OnLoadUnloadChanged));

        public static readonly DependencyProperty ViewModelTypeProperty =
            DependencyProperty.RegisterAttached("ViewModelType", typeof(Type), typeof(ViewModelBehavior), new FrameworkPropertyMetadata(default(Type), OnViewModelTypeChanged));

          #region Attached Properties

        public static void SetLoadUnload(FrameworkElement element, bool value)
        {
            element.SetValue(LoadUnloadProperty, value);
        }

        public static bool GetLoadUnload(FrameworkElement element)
        {
            return (bool)element.GetValue(LoadUnloadProperty);
        }

        public static void SetViewModelType(FrameworkElement element, Type value)
        {
            element.SetValue(ViewModelTypeProperty, value);
        }

        public static Type GetViewModelType(FrameworkElement element)
        {
            return (Type)element.GetValue(ViewModelTypeProperty);
        }
          #endregion
        #region Private Methods

        private static void OnLoadUnloadChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var element = obj as FrameworkElement;
            if (element == null)
            {
                throw new InvalidOperationException();
            }

            // A DataContext swap while the element is loaded unloads the old view model and loads
            // the new one; while the element is not loaded the swap is ignored, and the Loaded
            // handler later loads whatever view model the DataContext then holds.
            element.DataContextChanged += (sender, e) =>
                {
                    if (element.IsLoaded == false)
                    {
                        return;
                    }

                    if (e.OldValue is IViewModel)
                    {
                        var old = (IViewModel)e.OldValue;
                        if (old.Initialized)
                        {
                            old.Unload(element);
                            old.Initialized = false;
                        }
                    }

                    if (e.NewValue is IViewModel)
                    {
                        var newValue = (IViewModel)e.NewValue;
                        if (!newValue.Initialized)
                        {
                            newValue.Initialized = true;
                            newValue.Load(element);
                        }
                    }
                };

            element.Loaded += (sender, e) =>
                {
                    var viewModel = element.DataContext as IViewModel;
                    if (viewModel != null && !viewModel.Initialized)
                    {
                        viewModel.Initialized = true;
                        viewModel.Load(element);
                    }
                };

            element.Unloaded += (sender, e) =>
                {
                    var viewModel = element.DataContext as IViewModel;
                    if (viewModel != null && viewModel.Initialized)
                    {
                        viewModel.Unload(element);
                        viewModel.Initialized = false;
                    }
                };
        }

        private static void OnViewModelTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var element = obj as FrameworkElement;
            var type = args.NewValue as Type;

            if (type == null)
            {
                return;
            }

            // The type needs a public parameterless constructor and must implement IViewModel, or
            // the creation or the cast throws; a null type returns above and leaves the
            // DataContext unchanged.
            var viewModel = (IViewModel)Activator.CreateInstance(type);
            object old = element.DataContext;
            element.DataContext = viewModel;

            // The DataContext is replaced before Model is set, so the old context becomes the view
            // model's model. Example: an element whose DataContext is an order object ends up with
            // a new view model as its DataContext, and that view model's Model is the order.
            viewModel.Model = old;
            // Setting LoadUnload here hooks the lifecycle handlers, so setting ViewModelType alone
            // is enough to get Load and Unload calls.
            SetLoadUnload(element, true);
        } 
        #endregion
    }
}
