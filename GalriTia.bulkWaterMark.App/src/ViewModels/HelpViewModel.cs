using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.Common.Base;
using GalriTia.Common.Html;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.Common.UI.Base;
using GalriTia.Common.UI.Help;
using GalriTia.Common.UI.Shell;
using GalriTia.GrfX.Helpers;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// OnLoad must run with a HelpWindow before any navigation, since it stores the window's
    /// WebBrowser, the module name used in page URLs and the tutorial timer that later steps rely
    /// on.
    /// </summary>
    public class HelpViewModel : ViewModelBase
    {
        #region Read-only Private Variables

        /// <summary>
        /// Table rows of the current tutorial, one per shown step, each with an id of
        /// tutorialStepRow followed by the step id. The list is filled when a tutorial table is
        /// built and cleared on reset or when the last step completes.
        /// </summary>
        private readonly List<HtmlElement> _tutorialStepElements = new List<HtmlElement>();
        /// <summary>
        /// Trail of visited page titles. It is cleared when a category page loads, and a page is
        /// appended only if its title differs from the last entry, so reloading the same page adds
        /// nothing.
        /// </summary>
        private readonly ObservableCollection<HelpBreadcrumbViewModel> _breadCrumbViewModels = new ObservableCollection<HelpBreadcrumbViewModel>();

        #endregion

        #region Private Constants

        /// <summary>
        /// Prefixes of param attribute values; GetParamValue splits the text after the prefix on
        /// ';', e.g. url:Page;DescId, urlext:Address;DescId, spotlight:Id;DescId,
        /// spotlighturl:Id;Page;DescId and image:ResourceId.
        /// </summary>
        private const string UrlCode = "url:";
        private const string UrlExternalCode = "urlext:";
        private const string SpotlightCode = "spotlight:";
        private const string SpotlightUrlCode = "spotlighturl:";
        private const string ImageCode = "image:";

        /// <summary>
        /// Resource name of the tutorial page; Navigate always lets it through, even while a
        /// tutorial is running.
        /// </summary>
        private const string TutorialPage = "HELP_TUTORIAL_PAGE";

        #endregion

        #region Private Variables

        private HelpWindow _helpWindow;
        private WebBrowser _webBrowser;

        private string _pageFilename;
        private HtmlDocument _htmlDocument;

        private bool _isBusy;

        private string _moduleName;
        /// <summary>
        /// Last page name taken from PageFilename, so activating the window does not reload a page
        /// that was already requested.
        /// </summary>
        private string _currentPageName;
        private Tutorial _currentTutorial;
        /// <summary>
        /// Ticks on the help window's dispatcher; it is created in OnLoad, started when a tutorial
        /// table is built and stopped by ResetTutorial.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _tutorialTimer;
        private bool _isTutorialDone;
        /// <summary>
        /// Show-on-start checkbox of the current document, kept so its Click handler can be
        /// detached before that document is disposed.
        /// </summary>
        private HtmlInputElement _showOnStartCheckBox;

        private string _categoryTitle;
        private string _title;

        #endregion

        #region Constructors

        public HelpViewModel()
        {
            // Passes ignoreTutorial so the tutorial check cannot block the request; Navigate also
            // forces it for this page.
            ShowTutorialPageCommand = new RelayCommand(() => Navigate(TutorialPage, true));
            CloseTutorialPageCommand = new RelayCommand(OnExecuteCloseTutorialPageCommand);
            CloseHelpWindowCommand = new RelayCommand(OnExecuteCloseHelpWindowCommand);
        }

        #endregion

        #region Public Properties

        #region View Properties

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Equal values return early, so bound views get no change notice when nothing
                // changed.
                if (_isBusy == value)
                    return;

                _isBusy = value;
                OnNotifyPropertyChanged("IsBusy");
            }
        }

        public string CategoryTitle
        {
            // Falls back to the title when the page has no category meta tag, which makes
            // IsCategoryPage true for such pages.
            get { return _categoryTitle ?? _title; }
            private set
            {
                _categoryTitle = value;
                OnNotifyPropertyChanged("CategoryTitle");
            }
        }

        public string Title
        {
            get { return _title; }
            private set
            {
                _title = value;
                OnNotifyPropertyChanged("Title");
                // CategoryTitle is raised too because its getter falls back to the title.
                OnNotifyPropertyChanged("CategoryTitle");
            }
        }

        public string PageFilename
        {
            get { return _pageFilename; }
            // Notifies and tries to navigate on every assignment, even of the same value.
            // OnPageFileNameChanged navigates only while the window is visible; otherwise window
            // activation picks up the page later.
            set
            {
                _pageFilename = value;
                OnNotifyPropertyChanged("PageFilename");
                OnPageFileNameChanged();
            }
        }

        #endregion

        public bool IsCategoryPage
        {
            // True when the category equals the title, which includes every page without a
            // category meta tag.
            get { return Title == CategoryTitle; }
        }

        public bool IsTutorialRunning
        {
            // Derived from the loaded page rather than stored: the value changes only once a page
            // whose CategoryTitle is Tutorials has loaded, and OnWebBrowserLoadCompleted raises
            // the change.
            get { return CategoryTitle == "Tutorials"; }
            set
            {
                if (IsTutorialRunning == value)
                    return;

                // Setting true only starts a load of the tutorial page. Setting false reloads the
                // page named by PageFilename and bypasses the tutorial block in Navigate.
                if (value)
                    Navigate(TutorialPage);
                else
                {
                    Navigate(PageFilename, true);
                    IsTutorialDone = false; // Ready for next tutorial if they hit this again.
                }
            }
        }

        public bool IsTutorialDone
        {
            get { return _isTutorialDone; }
            private set
            {
                _isTutorialDone = value;
                OnNotifyPropertyChanged("IsTutorialDone");
            }
        }

        public ObservableCollection<HelpBreadcrumbViewModel> Breadcrumbs
        {
            get { return _breadCrumbViewModels; }
        }

        #endregion

        #region Public Commands

        public IRelayCommand ShowTutorialPageCommand { get; private set; }
        public IRelayCommand CloseTutorialPageCommand { get; private set; }
        public IRelayCommand CloseHelpWindowCommand { get; private set; }

        #endregion

        #region Protected Overriden Methods

        protected override void OnLoad(FrameworkElement element)
        {
            base.OnLoad(element);

            // The element must be a HelpWindow; the cast throws otherwise.
            _helpWindow = (HelpWindow)element;
            _webBrowser = _helpWindow.WebBrowser;

            // Each handler is removed before it is added, so repeated loads leave a single
            // subscription.
            _helpWindow.Activated -= OnHelpWindowActivated;
            _helpWindow.Activated += OnHelpWindowActivated;

            _webBrowser.Navigating -= OnWebBrowserNavigating;
            _webBrowser.Navigating += OnWebBrowserNavigating;
            _webBrowser.LoadCompleted -= OnWebBrowserLoadCompleted;
            _webBrowser.LoadCompleted += OnWebBrowserLoadCompleted;

            HtmlHelper.DisableSound();

            _moduleName = new FileInfo(GetType().Assembly.Location).Name;

            // Ticks every 1000 ms at Background priority, so step checks run after more urgent
            // dispatcher work; the timer is not started here.
            _tutorialTimer = new System.Windows.Threading.DispatcherTimer(new TimeSpan(0, 0, 0, 0, 1000),
                                                                          System.Windows.Threading.DispatcherPriority.Background,
                                                                          OnTutorialTimerCall,
                                                                          _helpWindow.Dispatcher);

            // A window's first Activated comes before its Loaded, so the page of the first showing
            // is picked up here.
            OnHelpWindowActivated(_helpWindow, EventArgs.Empty);
        }

        protected override void OnUnload(FrameworkElement element)
        {
            base.OnUnload(element);

            // Detaches the document's mouse-over handler before disposing the document. The window
            // and browser handlers are removed next, so those controls stop calling into this
            // instance.
            if (_htmlDocument != null)
            {
                _htmlDocument.MouseOver -= OnDocumentElementMouseOver;
                _htmlDocument.Dispose();
            }

            _helpWindow.Activated -= OnHelpWindowActivated;

            _webBrowser.Navigating -= OnWebBrowserNavigating;
            _webBrowser.LoadCompleted -= OnWebBrowserLoadCompleted;

            _helpWindow = null;
            _webBrowser = null;
        }

        #endregion

        #region Private Methods

        #region Event Handlers

        private void OnHelpWindowActivated(object sender, EventArgs eventArgs)
        {
            // Navigates only when a page is set and differs from the last one requested, so
            // reactivating the window does not reload the current page.
            if (!string.IsNullOrEmpty(PageFilename) && PageFilename != _currentPageName)
            {
                _currentPageName = PageFilename;
                Navigate(_currentPageName);
            }

            OnWebBrowserLoadCompleted(null, null);
        }

        private void OnWebBrowserNavigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Uri.AbsoluteUri.StartsWith("spotlight://"))
            {
                Singleton<HelpHelper>.Instance.EnableSpotlight(Singleton<HelpWindowHelper>.Instance.CurrentParentWindow, e.Uri.Host);
                e.Cancel = true;
                return;
            }

            if (e.Uri.AbsoluteUri.StartsWith("external://"))
            {
                var url = e.Uri.AbsoluteUri.Replace("external://", String.Empty);
                Launcher.Start(url.Contains("mailto:") ? url : "http://" + url.Replace("http://", String.Empty));
                e.Cancel = true;
            }
        }

        private void OnWebBrowserLoadCompleted(object sender, NavigationEventArgs e)
        {
            // Returns when called without event arguments or before the browser has a document.
            if (e == null || _webBrowser.Document == null)
                return;

            // Clears the busy flag that Navigate set, so the next navigation request is accepted.
            IsBusy = false;

            var htmlDoc = HtmlDocument.CreateHtmlDocumentFromObject(_webBrowser.Document);
            // The previous document's handlers are detached and it is disposed before the new one
            // replaces it, so events from the old page stop arriving.
            if (_htmlDocument != null)
            {
                if (_showOnStartCheckBox != null)
                    _showOnStartCheckBox.Click -= OnShowOnStartCheckBoxClicked;

                _htmlDocument.MouseOver -= OnDocumentElementMouseOver;
                _htmlDocument.Dispose();
            }
            _htmlDocument = htmlDoc;
            _htmlDocument.MouseOver += OnDocumentElementMouseOver;

            // Order matters: the tutorial table is written as languageString elements, which
            // InjectLanguageStrings resolves next, and the metadata is read last, after all
            // rewrites.
            InjectPlugInHelpPageLinks(htmlDoc);
            InjectTutorialIndicators(htmlDoc);
            InjectLanguageStrings(htmlDoc);
            InjectShowOnStartupCheckBox(htmlDoc);
            GetDocumentMetaData(htmlDoc);

            // Raised after every load because IsTutorialRunning is computed from CategoryTitle,
            // which GetDocumentMetaData has just set.
            OnNotifyPropertyChanged("IsTutorialRunning");
        }

        private void OnDocumentElementMouseOver(object sender, EventArgs eventArgs)
        {
            var anchor = sender as HtmlAnchorElement;
            if (anchor != null && anchor.Href.StartsWith("spotlight://"))
                Singleton<HelpHelper>.Instance.EnableSpotlight(Singleton<HelpWindowHelper>.Instance.CurrentParentWindow,
                                                               anchor.Href.Replace("spotlight://", String.Empty).Replace("/", String.Empty));
            else
                Singleton<HelpHelper>.Instance.DisableSpotlight();
        }

        private void OnPageFileNameChanged()
        {
            // Does nothing before OnLoad, while the window is hidden or for an empty name; in
            // those cases OnHelpWindowActivated navigates to the page later.
            if (_helpWindow == null || !_helpWindow.IsVisible || string.IsNullOrEmpty(PageFilename))
                return;

            _currentPageName = PageFilename;
            Navigate(_currentPageName);
        }

        #endregion

        private void Navigate(string pageName, bool ignoreTutorial = false)
        {
            // A request made while a page is still loading is dropped, not queued.
            if (_isBusy)
                return;

            if (pageName == TutorialPage)
                ignoreTutorial = true;

            // While the tutorial page is showing, only calls with ignoreTutorial set to true can
            // leave it.
            if (!ignoreTutorial && IsTutorialRunning)
            {
                // While a tutorial is running, the web browser will not navigate to different pages
                return;
            }

            // Set before the load starts; OnWebBrowserLoadCompleted clears it.
            IsBusy = true;

            var sourcePath = string.Format("res://{0}/{1}", _moduleName, pageName);

            Singleton<Logger>.Instance.InfoFormat("Help: Navigating to page {0}.", sourcePath);
            _webBrowser.Navigate(sourcePath);
        }

        private void GetDocumentMetaData(HtmlDocument document)
        {
            // SingleOrDefault throws if the page has more than one category meta tag. With none,
            // CategoryTitle is set to null and falls back to the title. Both values are
            // localization keys resolved from the help string table.
            var category = document.MetaElements.SingleOrDefault(m => m.Name == "category");
            CategoryTitle = category == null ? null : Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkAppHelp", category.Content);

            Title = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkAppHelp", document.Title);

            // A category page starts a new trail.
            if (IsCategoryPage)
                _breadCrumbViewModels.Clear();

            if (!_breadCrumbViewModels.Any() || _breadCrumbViewModels.Last().Name != Title)
                _breadCrumbViewModels.Add(new HelpBreadcrumbViewModel(this, Title, document.Url.Split('/').Last()));
        }

        private void InjectLanguageStrings(HtmlDocument document)
        {
            // Each languageString element is replaced wholesale by its localized text, with
            // newlines turned into <br /> so line breaks survive in HTML.
            var elements = document.GetElementsByTagName("languageString");
            foreach (var element in elements)
            {
                var id = element.GetAttribute("id");

                // Param attributes are ordered by their number, not by their position in the
                // markup, so param2 written before param1 still fills the second placeholder.
                // GetParamValue first decodes each value into markup.
                var paramArgs = ResolveSortedLanguageStringElementParamAttributes(element).ToArray();
                element.OuterHtml = !paramArgs.Any()
                                        ? Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkAppHelp", id).Replace("\n", "<br />")
                                        : Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkAppHelp", id, paramArgs).Replace("\n", "<br />");
            }
        }

        private void InjectShowOnStartupCheckBox(HtmlDocument document)
        {
            // A page with no element of this id, or where that element is not an input element,
            // gets no checkbox handling.
            _showOnStartCheckBox = document.GetElementById("ShowOnStartCheckBox") as HtmlInputElement;
            if (_showOnStartCheckBox != null)
            {
                _showOnStartCheckBox.Click -= OnShowOnStartCheckBoxClicked;
                _showOnStartCheckBox.Click += OnShowOnStartCheckBoxClicked;
                // The initial state comes from the ShowHelpOnStart registry value, defaulting to
                // true; each click writes it back.
                _showOnStartCheckBox.IsChecked = Singleton<AppHelper>.Instance.GetAppRegistryKeyValue("ShowHelpOnStart", true);
            }
        }

        private void InjectPlugInHelpPageLinks(HtmlDocument document)
        {
            var elements = document.GetElementsByTagName("plugInHelpPageLinks");
            foreach (var element in elements)
            {
                // Elements with an empty categoryInterface are left in the page unchanged.
                var categoryInterfaceName = element.GetAttribute("categoryInterface");
                string spotlightPrefix = element.GetAttribute("spotlightPrefix");

                if (!string.IsNullOrEmpty(categoryInterfaceName))
                {
                    // Plug-ins are matched by the name of an interface their type implements, as
                    // given in the attribute.
                    IEnumerable<IPlugIn> plugInsForGroup = Singleton<PlugInHelper>.Instance.PlugIns.Where(c => c.GetType().GetInterface(categoryInterfaceName) != null);
                    var plugInHelpPageLinks = string.Empty;

                    // Expression plug-ins are listed as headings followed by their description
                    // instead of as links; a missing description leaves only the heading. An empty
                    // group produces no markup at all.
                    if (categoryInterfaceName == "IExpressionsPlugIn")
                    {
                        foreach (IPlugIn plugIn in plugInsForGroup.OrderBy(p => p.DisplayName))
                        {
                            ExpressionContext context = plugIn.GetInstance<ExpressionContext>();
                            if (String.IsNullOrEmpty(context.Description))
                                plugInHelpPageLinks += String.Format("<h5>{0}</h5>\n", plugIn.DisplayName);
                            else
                                plugInHelpPageLinks += String.Format("<h5>{0}</h5>\n{1}<br /><br />\n", plugIn.DisplayName, context.Description);
                        }
                    }
                    else
                    {
                        // Other groups become a list sorted by display name; an empty group gives
                        // an empty list.
                        plugInHelpPageLinks += "<ul>\n";

                        foreach (IPlugIn plugIn in plugInsForGroup.OrderBy(p => p.DisplayName))
                        {
                            // Four cases per plug-in. With a help page and a spotlight prefix, the
                            // link spotlights Add plus the plug-in name and navigates to the page
                            // on click. With only a help page, it is a plain link. With only a
                            // prefix, it spotlights the prefix plus the name. With neither, it is
                            // plain text.
                            if (!string.IsNullOrEmpty(plugIn.HelpPageUri))
                            {
                                if (!string.IsNullOrEmpty(spotlightPrefix))
                                {
                                    plugInHelpPageLinks += String.Format("<li><a href=\"spotlight://Add{0}\" onclick=\"javascript:window.navigate('{1}');\">{2}</a></li>\n",
                                                                         plugIn.Name,
                                                                         plugIn.HelpPageUri,
                                                                         plugIn.DisplayName);
                                }
                                else
                                {
                                    plugInHelpPageLinks += String.Format("<li><a href=\"{0}\">{1}</a></li>\n",
                                                                         plugIn.HelpPageUri,
                                                                         plugIn.DisplayName);
                                }
                            }
                            else if (!string.IsNullOrEmpty(spotlightPrefix))
                                plugInHelpPageLinks += String.Format("<li><a href=\"spotlight://{0}{1}\">{2}</a></li>\n",
                                                                     spotlightPrefix,
                                                                     plugIn.Name,
                                                                     plugIn.DisplayName);
                            else
                                plugInHelpPageLinks += String.Format("<li>{0}</li>\n", plugIn.DisplayName);
                        }

                        plugInHelpPageLinks += "</ul>\n";
                    }

                    // Replaces the placeholder element with the generated markup.
                    element.OuterHtml = plugInHelpPageLinks;
                }
            }
        }

        private void InjectTutorialIndicators(HtmlDocument document)
        {
            // Outside tutorial mode, any tutorial state is dropped and the timer is stopped.
            if (!IsTutorialRunning)
            {
                // Reset!
                ResetTutorial();
                return;
            }

            // A page with more than one tutorial element makes SingleOrDefault throw.
            var tutorialElement = document.GetElementsByTagName("tutorial").SingleOrDefault();
            if (tutorialElement == null)
            {
                ResetTutorial();
                return;
            }

            var tutorialId = tutorialElement.GetAttribute("id");
            // The element's id selects the tutorial; an unknown id leaves tutorial null.
            Tutorial tutorial = Singleton<TutorialHelper>.Instance.Tutorials.SingleOrDefault(t => t.Id == tutorialId);

            // The table is rebuilt only when a different, known tutorial is found; finding the
            // same tutorial again keeps its current state.
            if (!ReferenceEquals(tutorial, _currentTutorial) && tutorial != null)
            {
                _currentTutorial = tutorial;
                _tutorialStepElements.Clear();

                var tutorialRows = "<table class=\"tutorialTable\">";
                foreach (TutorialStep step in tutorial.Steps)
                {
                    // Filter steps by available features...
                    if (step.RequiresFeature != null && !Singleton<LicenseHelper>.Instance.LicenseInfo.IsFeatureEnabled(step.RequiresFeature)) continue;

                    // Steps that need a feature the license lacks were skipped above and get no
                    // row. For the rest, the format parameters are encoded as code strings that
                    // InjectLanguageStrings later decodes.
                    var paramArgs = WriteLanguageStringElementParamAttributes(step.DescriptionFormatParams).ToArray();

                    string stepDescriptionLanguageString;
                    if (paramArgs.Any())
                    {
                        // Each parameter becomes paramN, where N is its 1-based position. For
                        // example, ["spotlight:A;D1", "image:I"] gives
                        // param1="spotlight:A;D1" param2="image:I".
                        stepDescriptionLanguageString =
                            string.Format("<languageString id=\"{0}\" {1} />", 
                                step.DescriptionId, 
                                string.Join(" ", paramArgs.Select(
                                    (a, i) => string.Format("param{0}=\"{1}\"", 
                                        i + 1, 
                                        a))));
                    }
                    else
                        stepDescriptionLanguageString = string.Format("<languageString id=\"{0}\" />", step.DescriptionId);

                    // Row ids carry the step id so OnTutorialTimerCall can match rows to steps.
                    // Both cells start in their initial classes, which the timer changes as steps
                    // progress.
                    tutorialRows += string.Format(@"<tr id=""tutorialStepRow{0}"">
                                    <td class=""tutorialStepIndicator"" />
                                    <td class=""tutorialStepDescription"">{1}</td>
                                </tr>", step.Id, stepDescriptionLanguageString);
                }
                tutorialRows += "</table>";

                // The row descriptions are still languageString elements here;
                // InjectLanguageStrings runs after this method and resolves them.
                tutorialElement.OuterHtml = tutorialRows;

                // Rows are read back from _htmlDocument, which already holds this document, after
                // the table has replaced the placeholder.
                _tutorialStepElements.AddRange(from HtmlElement t in _htmlDocument.GetElementsByTagName("tr") where t.Id != null && t.Id.StartsWith("tutorialStepRow") select t);
                // Checking starts with the next tick, about a second later.
                _tutorialTimer.Start();
            }

            // Covers an unknown tutorial id when no tutorial is already current.
            if (_currentTutorial == null)
                ResetTutorial();
        }

        private void ResetTutorial()
        {
            _currentTutorial = null;
            _tutorialStepElements.Clear();
            // Stopping the timer ends step checks until a new tutorial table is built.
            _tutorialTimer.Stop();
            IsTutorialDone = false;
        }

        private void OnShowOnStartCheckBoxClicked(object sender, EventArgs e)
        {
            var checkbox = (HtmlInputElement)sender;
            // Saves the checkbox state on each click under the same registry value that is read
            // when the page loads.
            Singleton<AppHelper>.Instance.SetAppRegistryKeyValue("ShowHelpOnStart", checkbox.IsChecked);
        }

        private void OnTutorialTimerCall(object sender, EventArgs eventArgs)
        {
            // There is nothing to check when no tutorial is active or its rows were cleared, which
            // also happens after the last step completes.
            if (_currentTutorial == null || !_tutorialStepElements.Any())
                return;

            // Steps are walked in order. Finished steps are skipped, and the first unfinished one
            // is the only one evaluated on this tick, so a step is checked only after every
            // earlier step with a row is done.
            foreach (TutorialStep step in _currentTutorial.Steps)
            {
                // Find the a step and check if it is done...
                var element = _tutorialStepElements.SingleOrDefault(s => s.GetAttribute("id").Replace("tutorialStepRow", String.Empty) == step.Id);
                // Steps filtered out by license have no row and are passed over.
                if (element == null) continue;

                var childElements = element.GetChildrenByTagName("td").ToArray();

                var firstTdElement = childElements.First();
                var lastTdElement = childElements.Last();

                // A done indicator class marks a step finished on an earlier tick, so its Step is
                // not called again.
                if (firstTdElement == null || lastTdElement == null || firstTdElement.ClassName == "tutorialStepDoneIndicator")
                    continue;

                // Step returns whether this step now counts as done, judged against the shared
                // tutorial context.
                var isDone = step.Step(Singleton<TutorialContext>.Instance);
                if (!isDone)
                {
                    // Marks the pending step and its description as next, changing each class only
                    // while it is still in its initial state.
                    if (firstTdElement.ClassName == "tutorialStepIndicator")
                        firstTdElement.ClassName = "tutorialStepNextIndicator";

                    if (lastTdElement.ClassName == "tutorialStepDescription")
                        lastTdElement.ClassName = "tutorialStepDescriptionNext";

                    // Returning here keeps later steps from being evaluated until this one is
                    // done.
                    return;
                }

                firstTdElement.ClassName = "tutorialStepDoneIndicator";

                // After the last step, the thread sleeps 500 ms on the dispatcher before
                // IsTutorialDone is set. The tutorial state is then cleared, so later ticks return
                // at the first check.
                if (_currentTutorial.Steps.Last() == step)
                {
                    System.Threading.Thread.Sleep(500);

                    IsTutorialDone = true;

                    _currentTutorial = null;
                    _tutorialStepElements.Clear();
                }
                else
                    lastTdElement.ClassName = "tutorialStepDescriptionDone";
            }
        }

        private IEnumerable<string> ResolveSortedLanguageStringElementParamAttributes(HtmlElement languageStringElement)
        {
            // Only attributes whose names start with param are used; GetParamIndex throws if the
            // rest of such a name is not an integer.
            return from a in languageStringElement.Attributes
                   where a.Name.StartsWith("param")
                   orderby GetParamIndex(a)
                   select GetParamValue(a);
        }

        private IEnumerable<string> WriteLanguageStringElementParamAttributes(IEnumerable<HtmlFormatParameter> formatParams)
        {
            // A null list yields nothing. Each parameter gives at most one code, chosen in the
            // order spotlight, image, page; a parameter with none of these yields nothing, which
            // shifts the numbering of the parameters after it.
            if (formatParams != null)
                foreach (var p in formatParams)
                {
                    if (!string.IsNullOrEmpty(p.SpotlightId))
                    {
                        // e.g. spotlight id A and description D1 give spotlight:A;D1.
                        yield return string.Format("{0}{1};{2}", SpotlightCode, p.SpotlightId, p.DescriptionId);
                        continue;
                    }

                    if (!string.IsNullOrEmpty(p.ImageResourceId))
                    {
                        yield return string.Format("{0}{1}", ImageCode, p.ImageResourceId);
                        continue;
                    }

                    if (!string.IsNullOrEmpty(p.PageResourceId))
                    {
                        yield return string.Format("{0}{1};{2}", UrlCode, p.PageResourceId, p.DescriptionId);
                        continue;
                    }
                }
        }

        private static int GetParamIndex(HtmlAttribute attribute)
        {
            // Removes every occurrence of param and parses what is left, e.g. param12 gives 12,
            // while a name such as param or paramX throws.
            string paramString = attribute.Name.Replace("param", string.Empty);
            int index;
            if (int.TryParse(paramString, out index))
                return index;

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets the HTML value of a param attribute, turning link, spotlight and image codes into markup.
        /// </summary>
        /// <param name="attribute">The HTML attribute.</param>
        /// <returns></returns>
        private static string GetParamValue(HtmlAttribute attribute)
        {
            // Values without a known prefix are returned unchanged.
            string paramValue = attribute.Value;
            const string format = "<a href=\"{0}\">{1}</a>";

            // The prefixes do not overlap, since urlext: does not start with url: and
            // spotlighturl: does not start with spotlight:, so the order of these checks does not
            // change the result.
            if (attribute.Value.StartsWith(UrlCode))
            {
                paramValue = attribute.Value.Replace(UrlCode, string.Empty);
                // e.g. url:P;D gives a link to P whose text is the localized string D; a value
                // without ';' throws when values[1] is read.
                var values = paramValue.Split(';');
                paramValue = string.Format(format, values[0], Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkAppHelp", values[1]));
            }
            else if (attribute.Value.StartsWith(UrlExternalCode))
            {
                paramValue = attribute.Value.Replace(UrlExternalCode, string.Empty);
                var values = paramValue.Split(';');
                paramValue = string.Format("<a href=\"external://{0}\">{1}</a>", values[0], Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkAppHelp", values[1]));
            }
            else if (attribute.Value.StartsWith(SpotlightCode))
            {
                paramValue = attribute.Value.Replace(SpotlightCode, string.Empty);
                var values = paramValue.Split(';');
                // Spotlight links show the help cursor, and hovering over them spotlights through
                // OnDocumentElementMouseOver.
                paramValue = string.Format("<a href=\"spotlight://{0}\" style=\"cursor: help;\">{1}</a>", values[0], Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkAppHelp", values[1]));
            }
            else if (attribute.Value.StartsWith(SpotlightUrlCode))
            {
                paramValue = attribute.Value.Replace(SpotlightUrlCode, string.Empty);
                var values = paramValue.Split(';');
                // Takes three parts: the spotlight id, the page to navigate to on click, and the
                // description key.
                paramValue = string.Format("<a href=\"spotlight://{0}\" onclick=\"javascript:window.navigate('{1}');\">{2}</a>", values[0], values[1], Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkAppHelp", values[2]));
            }
            else if (attribute.Value.StartsWith(ImageCode))
            {
                paramValue = attribute.Value.Replace(ImageCode, string.Empty);
                // The whole remainder is the image source; there is no description part.
                paramValue = string.Format("<image src=\"{0}\" style=\"vertical-align: middle\">", paramValue);
            }

            return paramValue;
        }

        #region On Close Command Execute

        private void OnExecuteCloseTutorialPageCommand()
        {
            // Sends the browser back to the PageFilename page.
            IsTutorialRunning = false;
        }

        private void OnExecuteCloseHelpWindowCommand()
        {
            // Requests the PageFilename page before hiding the window.
            IsTutorialRunning = false;
            Singleton<HelpWindowHelper>.Instance.Hide();
        }

        #endregion

        #endregion
    }
}
