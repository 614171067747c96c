using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.Common.UI.UserControls;
using GalriTia.GrfX.Framework.Converters;

namespace GalriTia.GrfX.Framework.UserControls
{
    /// <summary>
    /// Апр 2016
    /// Этот контрол делает ползунок для редактирования брушей. Задача заключается в том, чтоб править градиентные мазки 
    /// и использовать одноцветный мазок (он же градиент из одной точки)
    /// Интерфейс контрола создается программно, поэтому в XAML особо ничего не указывается
    /// Для ползунка используется DragCanvas - этот контрол позволяет таскать элементы по форме, ограничивая перетаскивания областью параметра CanvasArea
    /// </summary>
    public class ColorGradientSlider : DockPanel
    {
        /// <summary>
        /// Canvas that hosts one Thumb per gradient stop and limits dragging to the X axis; thumbs
        /// are added and removed only through OnGradientStopsChanged.
        /// </summary>
        private DragCanvas _dragCanvas;

        /// <summary>
        /// Brush с которым будет работать контрол
        /// </summary>
        public XBrush SelectedBrush
        {
            get { return (XBrush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        /// <summary>
        /// Binds two-way by default, so setting it from inside the control also pushes the new
        /// brush back to the bound source.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.Register("SelectedBrush", typeof(XBrush), typeof(ColorGradientSlider),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedBrushPropertyChanged));

        private static void OnSelectedBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var this_ = d as ColorGradientSlider;

            if (this_ != null)
            {
                this_.OnSelectedBrushChanged(e.OldValue as XBrush, e.NewValue as XBrush);
            }
        }

        /// <summary>
        /// Метод выполняется когда изменятся gradientstop в объекте SelectedBrush
        /// Мы подписались к событиям изменения отдельных точек градиента в методе OnSelectedBrushChanged, поэтому эта часть
        /// будет вызываться каждый раз когда нужно будет перерисовать ползунок
        /// </summary>
        private void OnGradientStopsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Also covers the constructor call, which runs before any brush is set, so no thumbs
            // are built there.
            if (SelectedBrush == null)
                return;

            // если произошло событие Reset - то очистим ползунок для того чтобы нарисовать заново
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Materialised with ToList because removing children while enumerating the live
                // Children collection would throw.
                var thumbs = _dragCanvas.Children.OfType<Thumb>().ToList();

                foreach (var t in thumbs)
                {
                    _dragCanvas.Children.Remove(t);
                    // очень важная часть, после удаления объекта с Canvas, нужно удалить все привязки к этому объекту
                    // иначе объект сам не удаляется (память будет течь, ползунок при этом будет работать правильно)
                    BindingOperations.ClearAllBindings(t);
                }
            }

            // если было добавлено или был сброс - то нарисуем элементы управления
            if (e.Action == NotifyCollectionChangedAction.Reset || e.Action == NotifyCollectionChangedAction.Add)
            {
                // Reset rebuilds a thumb for every stop of the brush; Add builds thumbs only for
                // the newly added items, so stops already shown are not duplicated.
                var gradientStopsToProcess = e.Action == NotifyCollectionChangedAction.Reset ?
                    SelectedBrush.GradientStops : e.NewItems.Cast<XGradientStop>();

                // нарисуем элементы управления (Thumb)
                foreach (var g in gradientStopsToProcess)
                {
                    // DataContext holds the stop so Remove handling and right-click can map a
                    // thumb back to its stop by reference.
                    Thumb t = new Thumb() { Focusable = true, DataContext = g };

                    // при нажатии на ползунок будем выбирать ему его GradientStop (и он к которому привязан)
                    t.PreviewMouseLeftButtonDown += (s, ea) => { SelectedGradientStop = (s as Thumb).DataContext as XGradientStop; };

                    // привяжемся к свойству ColorAsBrush объекта GradientStop
                    var bindingBrush = new Binding("ColorAsBrush") { Source = g };
                    BindingOperations.SetBinding(t, Control.BackgroundProperty, bindingBrush);

                    // привязка чтобы ползунок менялся когда GradientStop объект сменит свой Offset
                    MultiBinding bindingOffset =
                        new MultiBinding { Mode = BindingMode.TwoWay, Converter = new OffsetToCanvasPositionConverter() };
                    // Canvas width and thumb width feed the converter alongside Offset, so
                    // positions recompute when either width changes; the order of these three
                    // bindings is what the converter receives.
                    bindingOffset.Bindings.Add(new Binding("ActualWidth") { Source = _dragCanvas });
                    bindingOffset.Bindings.Add(new Binding("ActualWidth") { Source = t });
                    bindingOffset.Bindings.Add(new Binding("Offset") { Source = g, Mode = BindingMode.TwoWay });
                    // TwoWay on both the MultiBinding and the Offset binding lets dragging the
                    // thumb write the new position back into the stop's Offset.
                    BindingOperations.SetBinding(t, Canvas.LeftProperty, bindingOffset);

                    _dragCanvas.Children.Add(t);

                    // Stops at exactly 0 or 1 are end stops and cannot be dragged; the check runs
                    // only when the thumb is created, so a stop dragged later to an end stays
                    // draggable.
                    if( g.Offset == 0 || g.Offset == 1 )
                        DragCanvas.SetCanBeDragged(t, false);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Matches by DataContext, so a thumb goes away only if its own stop object is
                // among the removed items.
                var thumbsToRemove = _dragCanvas.Children.OfType<Thumb>().Where(t => e.OldItems.Contains(t.DataContext)).ToList();

                foreach (var t in thumbsToRemove)
                {
                    _dragCanvas.Children.Remove(t);
                    // очень важная часть, после удаления объекта с Canvas, нужно удалить все привязки к этому объекту
                    // иначе объект сам не удаляется (память будет течь, ползунок при этом будет работать правильно)
                    BindingOperations.ClearAllBindings(t);
                }
            }
        }

        /// <summary>
        /// Выполняется при изменении бруша. Этот метод отписывается и подписывается к событиям GradientStop
        /// а также для градиентного бруша выбирает первый по порядку GradientStop
        /// </summary>
        private void OnSelectedBrushChanged(XBrush oldValue, XBrush newValue)
        {
            // если значение изменилось - то подпишемся обратно на события
            if (oldValue != newValue)
            {
                // если это не первая инициализация - то нужно отписаться от старого события
                if (oldValue != null)
                {
                    // Unsubscribing the old collection is needed, or edits to a brush no longer
                    // shown would still add or remove thumbs here.
                    oldValue.GradientStops.CollectionChanged -= OnGradientStopsChanged;
                }

                if (newValue != null)
                {
                    newValue.GradientStops.CollectionChanged += OnGradientStopsChanged;
                }
            }

            // Selects the first stop on every brush change; First throws if a gradient brush
            // arrives with no stops.
            if (newValue != null && (newValue.BrushType == BrushType.Linear || SelectedBrush.BrushType == BrushType.Radial))
            {
                // ставим бегунок чтоб он указывал на первый в списке GradientStop при каждой смене бруша
                SelectedGradientStop = newValue.GradientStops.First();
            }

            // оповестим внешние предметы что бруш поменялся
            RoutedPropertyChangedEventArgs<XBrush> args = new RoutedPropertyChangedEventArgs<XBrush>(oldValue, newValue);
            // Raised before the thumbs are rebuilt, so handlers see the new brush while the canvas
            // still shows the old thumbs.
            args.RoutedEvent = SelectedBrushChangedEvent;
            RaiseEvent(args);

            // The rebuild runs even when old and new brush are the same object, clearing and
            // redrawing every thumb.
            OnGradientStopsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Выбранная часть ползунка. Этот контрол работает только в двухстороннем направлении binding'а (mode=Twoway) 
        /// </summary>
        public XGradientStop SelectedGradientStop
        {
            get { return (XGradientStop)GetValue(SelectedGradientStopProperty); }
            set { SetValue(SelectedGradientStopProperty, value); }
        }

        public static readonly DependencyProperty SelectedGradientStopProperty =
            DependencyProperty.Register("SelectedGradientStop", typeof(XGradientStop), typeof(ColorGradientSlider),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedGradientStopPropertyChanged));

        private static void OnSelectedGradientStopPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Эти обрабочики событий транслируют события, чтоб события можно было поймать и исползовать вне класса
        /// </summary>
        public event RoutedPropertyChangedEventHandler<XBrush> SelectedBrushChanged
        {
            add { AddHandler(SelectedBrushChangedEvent, value); }
            remove { RemoveHandler(SelectedBrushChangedEvent, value); }
        }

        public event RoutedPropertyChangedEventHandler<XGradientStop> SelectedGradientStopChanged
        {
            add { AddHandler(SelectedGradientStopChangedEvent, value); }
            remove { RemoveHandler(SelectedGradientStopChangedEvent, value); }
        }

        /// <summary>
        /// это события в которые транслируются изменения, здесь можно придумать какие угодно имена событий
        /// но и callback функции также нужно подбирать согласно описаниям и параметрам этих событий
        /// </summary>
        public static readonly RoutedEvent SelectedBrushChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedBrushChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<XBrush>), typeof(ColorGradientSlider));

        public static readonly RoutedEvent SelectedGradientStopChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedGradientStopChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<XGradientStop>), typeof(ColorGradientSlider));

            
        /// <summary>
        /// Строится контрол, устанавливаются параметры и создается DragCanvas в основную панельку контрола
        /// </summary>
        public ColorGradientSlider()
        {
            this.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            this.Background = Brushes.Transparent;

            _dragCanvas = new GalriTia.Common.UI.UserControls.DragCanvas() 
            { 
                MinHeight = 20, 
                AllowDragAlongYAxis = false,
            };

            this.Children.Add(_dragCanvas);
            DockPanel.SetDock(_dragCanvas, Dock.Top);
            
            // With no brush yet this returns at once; it keeps the same entry path as a brush
            // change.
            OnGradientStopsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// по нажатию левой кнопки мыши добавим новую точку градиента в месте нажатия (или выберем уже существующую)
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Clicks that land on a thumb are selection or drag, handled by the thumb's own
            // handler, not an add.
            if (e.Source is Thumb)
                return;

            if (SelectedBrush == null)
                return;

            // Maps the click to 0..1 across the control width, e.g. a click at X=50 on a 200-wide
            // control gives 0.25.
            double offset = 1.0 / this.ActualWidth * e.GetPosition(this).X;

            // Exact double equality, so an existing stop is reused only when the click maps to
            // precisely its offset; otherwise a new stop is added.
            XGradientStop gs = SelectedBrush.GradientStops.FirstOrDefault(s => s.Offset == offset);

            if (gs == null)
            {
                // A new stop copies the colour of the first stop in the collection, not of its
                // neighbours; this needs at least one stop.
                gs = new XGradientStop(SelectedBrush.GradientStops.First().Color, offset);
                SelectedBrush.GradientStops.Add(gs);
            }

            SelectedGradientStop = gs;
        }

        /// <summary>
        /// удалим точку по нажатию на правую кнопку мыши
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            if (!(e.Source is Thumb))
                return;

            var gradientStop = (e.Source as Thumb).DataContext as XGradientStop;
            // End stops, and stops outside 0..1, are never removed by right-click.
            if (gradientStop == null || gradientStop.Offset <= 0 || gradientStop.Offset >= 1)
                return;

            // выберем следующий в списке GradientStop - как ближайший, потом удалим из бруша елемент
            SelectedGradientStop = SelectedBrush.GradientStops
                                    .OrderBy(g => g.Offset)
                                    .SkipWhile(g => g != gradientStop)
                                    .Skip(1).FirstOrDefault();

            SelectedBrush.GradientStops.Remove(gradientStop);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                if (this.SelectedBrush != null && this.SelectedGradientStop != null)
                {
                    // Delete and Backspace keep end stops too; unlike right-click, the selection
                    // is left pointing at the removed stop.
                    if (SelectedGradientStop.Offset == 0 || SelectedGradientStop.Offset == 1)
                        return;

                    this.SelectedBrush.GradientStops.Remove(SelectedGradientStop);
                }
            }
        }
    }
}
