/*
 * Contract for a wizard step view model, with its controller, window resize mode, active flag and
 * help page, plus callbacks for activation, deactivation, addition and profile changes.
 */
using System;
using System.Windows;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
  public interface IWizardViewModel
  {
    WizardController Controller { get; }
    ResizeMode ResizeMode { get; }
    Boolean IsActive { get; }
    String HelpPage { get; }
    void OnActivated (IWizardViewModel previousViewModel);
    void OnDeactivated ();
    void OnAdded ();
    void OnProfileChanged ();
  }
}
