/*
 * Keeps one help window and points it at the help page of the window in front. Windows that call
 * Register are pushed onto a stack along with their help file. When a window closes, its entry is
 * popped and the page of the window below is restored. If the help window is already open when a
 * new window registers, it is hidden until that window is activated, then shown again beside it if
 * the two overlap.
 */
using System.Collections.Generic;
using System.Windows;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.Common.Base;

namespace GalriTia.bulkWaterMark.App.Helpers
{
  public class HelpWindowHelper : Singleton<HelpWindowHelper>
  {
    #region Properties

    public Window CurrentParentWindow
    {
      // The most recently registered window still open, or null when none is registered.
      get { return (_registeredWindows.Count == 0) ? null : _registeredWindows.Peek().Window; }
    }

    #endregion

    #region Public Methods

    public void Register(Window window, string filename)
    {
      // The page is switched on every call, including a repeat call from the window that is
      // already on top.
      _helpViewModel.PageFilename = filename;
      if (window.Equals(CurrentParentWindow))
      {
        _registeredWindows.Peek().HelpFilename = filename;
        return;
      }

      // Removing the handler before adding it keeps the handler from being attached twice when the
      // same window registers again.
      window.Closed -= OnWindowClosed;
      window.Closed += OnWindowClosed;

      if (_registeredWindows.Count == 0 || !_registeredWindows.Peek().Window.Equals(window))
      {
        _registeredWindows.Push(new WindowWithHelp(window, filename));
      }

      // Hiding the help window here and reshowing it from OnWindowActivated lets its position be
      // checked against the new window first.
      if (_helpWindow.IsVisible)
      {
        _helpWindow.Hide();
        window.Activated -= OnWindowActivated;
        window.Activated += OnWindowActivated;
      }
    }

    public void Show()
    {
      _helpWindow.Show();
      _helpWindow.Activate();
    }

    public void Hide()
    {
      _helpWindow.Hide();
    }

    #endregion

    #region Protected Methods

    protected override void OnCreated()
    {
      // Brings a visible help window forward whenever the application regains focus.
      Application.Current.Activated += OnApplicationActivated;
      _helpViewModel = new HelpViewModel();
      _helpWindow = new HelpWindow
        {
          DataContext = _helpViewModel
        };
    }

    #endregion

    #region Implementation

    private readonly Stack<WindowWithHelp> _registeredWindows = new Stack<WindowWithHelp>();

    private HelpViewModel _helpViewModel;
    private HelpWindow _helpWindow;

    /// <summary>
    /// Runs once per registration, because it detaches itself first. Example: a window at Left 100
    /// with Width 400 that overlaps the help window moves the help window to Left 500, at the same
    /// Top.
    /// </summary>
    private void OnWindowActivated(object sender, System.EventArgs eventArgs)
    {
      var window = (Window)sender;
      window.Activated -= OnWindowActivated;

      var rect = new Rect(window.Left, window.Top, window.Width, window.Height);
      var helpRect = new Rect(_helpWindow.Left, _helpWindow.Top, _helpWindow.Width, _helpWindow.Height);

      if (rect.IntersectsWith(helpRect))
      {
        _helpWindow.Left = window.Left + window.Width;
        _helpWindow.Top = window.Top;
      }

      _helpWindow.Show();
    }

    private void OnApplicationActivated(object sender, System.EventArgs eventArgs)
    {
      if (_helpWindow.IsVisible)
        _helpWindow.Activate();
    }

    private void OnWindowClosed(object sender, System.EventArgs eventArgs)
    {
      var window = (Window)sender;
      window.Activated -= OnWindowActivated;
      window.Closed -= OnWindowClosed;

      // Pops the top entry, whichever window raised Closed, then shows the help page of the new
      // top window, if any.
      _registeredWindows.Pop();
      if (_registeredWindows.Count == 0)
        return;

      _helpViewModel.PageFilename = _registeredWindows.Peek().HelpFilename;
    }

    /// <summary>
    /// Pairs a registered window with its help page. The page can change when the window registers
    /// again.
    /// </summary>
    private class WindowWithHelp
    {
      public WindowWithHelp(Window window, string helpFilename)
      {
        Window = window;
        HelpFilename = helpFilename;
      }

      public Window Window { get; private set; }
      public string HelpFilename { get; set; }
    }

    #endregion
  }
}
