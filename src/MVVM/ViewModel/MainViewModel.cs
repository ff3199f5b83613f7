/*
 * Drives the main window: it holds the current page, the input and output file fields and the
 * visibility of the loading indicator and the form, and it seeds or applies the stored settings.
 * The constructor creates each page view model once and builds commands that swap CurrentView
 * between them. It then subscribes to the shared static file-change handler and applies or seeds
 * the persisted theme and split settings. The loaded command shows the home page and reveals the
 * form, and the closing command deletes a temporary viewer file. Other view models reach this one
 * only through the static ChangeFileEventHandler, passing a dictionary of file fields or null to
 * clear them.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Wpf.Core;
using Wpf.Utility;

namespace Wpf.MVVM.ViewModel
{
    internal class MainViewModel : ObservableObject
    {
        #region Declaration
        /// <summary>
        /// Static, so every instance shares it and other view models can raise it without a
        /// reference to this one; Settings raises it with a null sender to clear the file fields.
        /// </summary>
        public static EventHandler ChangeFileEventHandler;
        private string _InputPath = string.Empty;
        private string _InputFileSize = string.Empty;
        #endregion
        public MainViewModel()
        {
            //=======================================

            HomeVM = new Home();
            // Each page view model is created once here, so switching pages reuses the same
            // instance and keeps its state.
            SettingsVM = new Settings();
            AboutVM = new About();
            XmlToCsvVM = new XmlToCsv();

            //=======================================

            HomeViewCmd = new RelayCommand(o => CurrentView = HomeVM);
            SettingsViewCmd = new RelayCommand(o => CurrentView = SettingsVM);
            AboutViewCmd = new RelayCommand(o => CurrentView = AboutVM);
            XmlCsvCmd = new RelayCommand(o => CurrentView = XmlToCsvVM);


            // Subscribes only while the static handler is empty, so the first MainViewModel
            // constructed receives file changes and later instances do not add themselves.
            if (ChangeFileEventHandler == null)
            {
                ChangeFileEventHandler += new EventHandler(OnChangeFileEventHandler);
            }
            GotoSiteCmd = new RelayCommand<string>(OnGotoSiteExec);

            // Runs in the constructor, so the stored theme is applied, or the defaults are
            // written, before any page or command is used.
            InitDefaultSettings();

            MainWindowLoadedCmd = new RelayCommand(o => OnMainWindowLoadedExec());
            MainWindowClosingCmd = new RelayCommand(o => OnMainWindowClosingExec());
        }

        #region Properties
        public RelayCommand AboutViewCmd { get; set; }
        public About AboutVM { get; set; }
        /// <summary>
        /// Holds the page view model currently shown; the four navigation commands and the loaded
        /// command replace it.
        /// </summary>
        public object CurrentView { get => _currentView; set { _currentView = value; OnPropertyChanged(nameof(CurrentView)); } }
        public RelayCommand<string> GotoSiteCmd { get; private set; }
        public RelayCommand HomeViewCmd { get; set; }
        public Home HomeVM { get; set; }
        public string InputFileSize { get => _InputFileSize; set { _InputFileSize = value; OnPropertyChanged(nameof(InputFileSize)); } }
        public string InputPath { get => _InputPath; set { _InputPath = value; OnPropertyChanged(nameof(InputPath)); } }
        public RelayCommand MainWindowClosingCmd { get; private set; }
        public RelayCommand MainWindowLoadedCmd { get; private set; }
        public string OutputPath { get => _OutputPath; set { _OutputPath = value; OnPropertyChanged(nameof(OutputPath)); } }
        public RelayCommand SettingsViewCmd { get; set; }
        public Settings SettingsVM { get; set; }

        public Visibility ShowForm { get => _ShowForm; set { _ShowForm = value; OnPropertyChanged(nameof(ShowForm)); } }
        public Visibility ShowLoading { get => _ShowLoading; set { _ShowLoading = value; OnPropertyChanged(nameof(ShowLoading)); } }
        public RelayCommand XmlCsvCmd { get; private set; }
        public XmlToCsv XmlToCsvVM { get; private set; }
        private object _currentView;
        private string _OutputPath = string.Empty;
        /// <summary>
        /// Read once when this instance is built; the as cast leaves it null if the main window is
        /// not a MetroWindow at that moment. It owns the error dialog shown on close.
        /// </summary>
        private readonly MahApps.Metro.Controls.MetroWindow MetroWindow = Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow;
        /// <summary>
        /// The loading indicator starts visible and the form collapsed; OnMainWindowLoadedExec
        /// swaps them.
        /// </summary>
        private Visibility _ShowForm = Visibility.Collapsed;
        private Visibility _ShowLoading = Visibility.Visible;

        #endregion
        /// <summary>
        /// Initialize Default Setting Values
        /// </summary>
        private void InitDefaultSettings()
        {
            // An empty appTheme setting is treated as a first run, and only then are the split
            // settings defaults written too, so an existing theme leaves splitSettings untouched.
            if (!String.IsNullOrEmpty(Properties.Settings.Default["appTheme"].ToString()))
            {
                // The stored JSON carries the full theme name, for example Light.Blue, which the
                // theme manager switches to.
                var appTheme = JsonConvert.DeserializeObject<ResourceClass.AppTheme>(Properties.Settings.Default["appTheme"].ToString());
                ControlzEx.Theming.ThemeManager.Current.ChangeTheme(Application.Current, appTheme.Name);
            }
            else
            {
                var appTheme = new ResourceClass.AppTheme
                {
                    BaseColorScheme = "Light",
                    ColorScheme = "Blue",
                    Name = "Light.Blue"
                };
                Properties.Settings.Default["appTheme"] = JsonConvert.SerializeObject(appTheme);

                // Each method keeps its own Number and Depth; this map is serialized to a string
                // and stored as the Detail value, so the saved JSON nests a JSON string that
                // Settings deserializes a second time.
                var dicDet = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>()
                {
                    {"Element",new System.Collections.Generic.Dictionary<string, string>()
                    {
                        { "Number","100000"},
                        { "Depth","1"},
                    } },
                      {"Files",new System.Collections.Generic.Dictionary<string, string>()
                    {
                        { "Number","2"},
                        { "Depth","1"},
                    } }
                };

                var method = new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "Method","Element"},
                        { "Detail",JsonConvert.SerializeObject(dicDet)}

                };

                var scriptType = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"Language","PowerShell" },
                    {"Format","Full" }
                };

                var splitSettings = new ResourceClass.SplitSettings
                {
                    Method = method,
                    Encoding = new System.Collections.Generic.Dictionary<string, string>()
                    {
                        { "Id","65001"},
                        { "Name","UTF-8"}
                    },
                    SplitScript = scriptType
                };
                Properties.Settings.Default["splitSettings"] = JsonConvert.SerializeObject(splitSettings, Formatting.Indented);

                // Persists both seeded values together; without Save they would last only for this
                // run.
                Properties.Settings.Default.Save();
            }
        }
        /// <summary>
        /// Change Form Xml File properties
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChangeFileEventHandler(object sender, EventArgs e)
        {
            // A null sender clears all three fields. Otherwise a missing key keeps the current
            // value: a dictionary holding only FileName updates InputPath and leaves the size and
            // output path as they were.
            if (sender != null)
            {
                var dic = sender as System.Collections.Generic.Dictionary<string, string>;
                InputPath = !dic.ContainsKey("FileName") ? InputPath : dic["FileName"].ToString();
                InputFileSize = !dic.ContainsKey("FileSize") ? InputFileSize : dic["FileSize"].ToString();
                OutputPath = !dic.ContainsKey("Output") ? OutputPath : dic["Output"].ToString();
            }
            else
            {
                InputPath = string.Empty;
                InputFileSize = string.Empty;
                OutputPath = string.Empty;
            }
        }
        #region methods
        private void OnGotoSiteExec(string str)
        {
            // Process.Start runs on a new thread so the UI thread does not wait for the target to
            // open; the string is passed unchanged.
            new Thread(() => Process.Start(str)).Start();
        }

        /// <summary>
        /// Clean Temporary folder
        /// </summary>
        private void OnMainWindowClosingExec()
        {
            // Outside UWP the temporary file sits in the current directory, under UWP in the app's
            // local folder; only the UWP branch catches a failed delete.
            if (!Env.IsRunningAsUwp)
            {
                string path = $@"{Env.CurrentDirectory}\{Env.TempFileViewer}";
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
            else
            {
                Windows.Storage.StorageFolder store = Windows.Storage.ApplicationData.Current.LocalFolder;
                try
                {
                    string path = $@"{store.Path}\{Env.TempFileViewer}";
                    if (System.IO.File.Exists(path))
                    {
                        System.IO.File.Delete(path);
                    }
                }
                catch (Exception ex)
                {
                    // Invoke runs the async lambda on the dispatcher, but the Task it returns is
                    // not awaited, so closing goes on once the dialog call starts.
                    Application.Current.Dispatcher.Invoke(new Func<Task>(async () =>
                    {
                        await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(MetroWindow, "Error", ex.Message, MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative, new MahApps.Metro.Controls.Dialogs.MetroDialogSettings { ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Accented });
                    }));
                }
            }
        }

        /// <summary>
        /// Check Status & Show form
        /// </summary>
        private void OnMainWindowLoadedExec()
        {
            // Home is the first page shown, whatever was current before.
            CurrentView = HomeVM;
            try
            {
                Env.AppStatus = Env.AppLicense.IsFull;
                Application.Current.Resources["appName"] = Env.AppName;
            }
            finally
            {
                // Inside finally, so the form appears and the loading indicator hides even when
                // reading the license status or the app name throws; the exception still
                // propagates.
                ShowForm = Visibility.Visible;
                ShowLoading = Visibility.Collapsed;
            }
        }

        #endregion
    }
}
