/*
 * Button placed directly in a Popup; clicking it hides the popup, tells the host of the
 * ProfileEditorWinFormsControl in its DataContext, then shows the popup again.
 */
namespace GalriTia.GrfX.Framework.UserControls.Resources
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
    using GalriTia.GrfX;
    using GalriTia.GrfX.Framework.UserControls.Resources;
    using GalriTia.GrfX.Framework.UserControls;
	
	/// <summary>
	/// Interaction logic for ExpressionPopupButton.xaml
	/// </summary>
    public partial class ExpressionPopupButton : UserControl
    {
        #region Event Handlers

        private void ExpressionPopupButtonClick(
            object sender,
            RoutedEventArgs args) {

            // The direct parent must be a Popup, or this cast throws.
            Popup popup = (Popup) this.Parent;
            popup.IsOpen = false;
            // A null DataContext casts to null, so the next line throws.
            ProfileEditorWinFormsControl peWinFormsControl = (ProfileEditorWinFormsControl) this.DataContext;
            peWinFormsControl.Host.OnExpressionPopupButtonClicked();
            popup.IsOpen = true;
        }

        #endregion

        #region Construction

        public ExpressionPopupButton() {
            
            this.InitializeComponent();

       	}
        #endregion

    }

}
