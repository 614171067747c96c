/*
 * Code-behind for a resource dictionary, with a validation rule that accepts a string only if it
 * parses as a double within the inclusive Minimum to Maximum range. Otherwise the rule returns a
 * localized message built with both bounds.
 */
using System.Windows.Controls;

namespace GalriTia.GrfX.Framework.UserControls.Resources
{
  public partial class SliderTextBox : System.Windows.ResourceDictionary
  {
    public SliderTextBox()
    {
      InitializeComponent();
    }
  }

  public class SliderTextBoxValidationRule : System.Windows.Controls.ValidationRule
  {
    public double Minimum { get; set; }
    public double Maximum { get; set; }

    public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
    {
      double inputValue = 0;
      // Non-string values fail even if numeric. Parsing ignores cultureInfo and uses the current
      // culture; with bounds 0 and 10, "10" passes and "10.5" fails.
      if (value is string && double.TryParse(value.ToString(), out inputValue) && inputValue >= Minimum && inputValue <= Maximum)
        return ValidationResult.ValidResult;

      return new ValidationResult(false, GalriTia.Common.Base.Singleton<GalriTia.Common.Localization.LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Validation.ValueOutOfRange", Minimum, Maximum));
    }
  }
}
