/*
 * Opens a Hyperlink's NavigateUri through Launcher.Start when the link requests navigation; the
 * handler is hooked on attach and unhooked on detach.
 */
using System.Windows.Documents;
using System.Windows.Interactivity;
using GalriTia.Common.UI.Shell;

namespace GalriTia.Common.UI.Behaviors
{
    public class HyperlinkWeblinkBehavior : Behavior<Hyperlink>
    {
        protected override void OnAttached()
        {
            AssociatedObject.RequestNavigate -= OnRequestNavigate; // Just in case for some reason it is attached twice
            AssociatedObject.RequestNavigate += OnRequestNavigate;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.RequestNavigate -= OnRequestNavigate;
        }

        private void OnRequestNavigate(object sender, System.EventArgs e)
        {
            // Reads the link's own NavigateUri rather than the event arguments, so the URI the
            // link holds at click time is what gets opened.
            Launcher.Start(AssociatedObject.NavigateUri.ToString());
        }
    }
}
