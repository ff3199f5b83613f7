/*
 * Backs the settings page: it loads the persisted theme and split settings into bindable
 * properties, lets the user change the accent and dark mode, and writes the split options back. On
 * form load it first clears the main window's file fields through MainViewModel's static handler.
 * It then selects the accent whose name matches the stored theme and maps the stored split JSON
 * onto exclusive flag groups, numeric fields and the encoding selection. Theme changes are saved
 * and applied at once, while split options are saved only when the save command runs. The appTheme
 * setting must exist before the form loads; MainViewModel seeds it on first run.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Wpf.Core;
using Wpf.Utility;

namespace Wpf.MVVM.ViewModel
{
    internal class Settings : ObservableObject
    {
        #region Properties
        public RelayCommand FrmLoadedCmd { get; private set; }
        public Appearance appAppearance { get; private set; }
        public RelayCommand ThemeSelectionChangedCmd { get; private set; }
        public bool IsDarkMode { get => _IsDarkMode; set { _IsDarkMode = value; OnPropertyChanged(nameof(IsDarkMode)); } }
        public RelayCommand DrakModeCmd { get; private set; }

        /// <summary>
        /// AfterElmNo and FilesNo are the numbers of the Element and Files methods; ElmDepth is a
        /// single depth saved for both methods.
        /// </summary>
        public int AfterElmNo { get => _AfterElmNo; set { _AfterElmNo = value; OnPropertyChanged(nameof(AfterElmNo)); } }
        public int ElmDepth { get => _ElmDepth; set { _ElmDepth = value; OnPropertyChanged(nameof(ElmDepth)); } }
        public int FilesNo { get => _FilesNo; set { _FilesNo = value; OnPropertyChanged(nameof(FilesNo)); } }
        /// <summary>
        /// Entry order matters: EncodingSel is an index into this list, while saved settings name
        /// the encoding by code page.
        /// </summary>
        public ObservableCollection<ResourceClass.SplitEncoding> EncodingList { get; private set; }
        public int EncodingSel { get => _EncodingSel; set { _EncodingSel = value; OnPropertyChanged(nameof(EncodingSel)); } }
        /// <summary>
        /// Flags come in exclusive groups that the loader sets together: IsElement or IsFiles,
        /// IsFull or IsSingle, and IsPowerShell, IsWSH or IsDOS; the setters themselves do not
        /// clear the other flags of a group.
        /// </summary>
        public bool IsFull { get => _IsFull; set { _IsFull = value; OnPropertyChanged(nameof(IsFull)); } }
        public bool IsSingle { get => _IsSingle; set { _IsSingle = value; OnPropertyChanged(nameof(IsSingle)); } }
        public bool IsPowerShell { get => _IsPowerShell; set { _IsPowerShell = value; OnPropertyChanged(nameof(IsPowerShell)); } }
        public bool IsWSH { get => _IsWSH; set { _IsWSH = value; OnPropertyChanged(nameof(IsWSH)); } }
        public bool IsElement { get => _IsElement; set { _IsElement = value; OnPropertyChanged(nameof(IsElement)); } }
        public bool IsFiles { get => _IsFiles; set { _IsFiles = value; OnPropertyChanged(nameof(IsFiles)); } }
        public RelayCommand SaveSettingsCmd { get; private set; }

        public bool IsActiveApp { get => _IsActiveApp; set { _IsActiveApp = value; OnPropertyChanged(nameof(IsActiveApp)); } }
        public bool IsDOS { get => _IsDOS; set { _IsDOS = value; OnPropertyChanged(nameof(IsDOS)); } }

        #endregion

        #region Declartion

        private readonly MetroWindow MetroWindow = Application.Current.MainWindow as MetroWindow;
        private bool _IsDarkMode = false;
        /// <summary>
        /// Form defaults, kept until OnFrmLoadedExec finds a stored splitSettings value.
        /// </summary>
        private int _AfterElmNo = 10000;
        private int _ElmDepth = 1;
        private int _FilesNo = 2;
        private int _EncodingSel = 0;
        private bool _IsFull = true;
        private bool _IsSingle = false;
        private bool _IsPowerShell = true;
        private bool _IsWSH = false;
        private bool _IsElement = true;
        private bool _IsFiles = false;
        private bool _IsActiveApp = true;
        private bool _IsDOS = false;
        #endregion

        #region Settings Model

        public class Appearance : ObservableObject
        {

            /// <summary>
            /// Index-aligned with Themes: both hold 23 entries in the same order, so one index
            /// picks a swatch and its theme name.
            /// </summary>
            private readonly Color[] _AccentColors = new Color[] {
            Color.FromRgb(229, 20, 0), //red
            Color.FromRgb(51, 153, 51), //green
            Color.FromRgb(51, 153, 255), //blue
            Color.FromRgb(162, 0, 255), //purple
            Color.FromRgb(240, 150, 9), //orange
            Color.FromRgb(140, 191, 38), //Lime
            Color.FromRgb(0, 138, 0), //Emerald
            Color.FromRgb(0, 171, 169), //Teal
            Color.FromRgb(27, 161, 226), //Cyan
            Color.FromRgb(0, 80, 239), //Cobalt
            Color.FromRgb(106, 0, 255), //indigo
            Color.FromRgb(170, 0, 255), //violet
            Color.FromRgb(244, 114, 208), //pink
            Color.FromRgb(255, 0, 151), //magenta
            Color.FromRgb(162, 0, 37), //crimson
            Color.FromRgb(240, 163, 10), //amber
            Color.FromRgb(227, 200, 0), //yellow
            Color.FromRgb(130, 90, 44), //brown
            Color.FromRgb(109, 135, 100), //olive
            Color.FromRgb(100, 118, 135), //steel
            Color.FromRgb(118, 96, 138), //mauve
            Color.FromRgb(135, 121, 78), // taupe
            Color.FromRgb(155, 119, 94) // sienna
        };
            public Color[] AccentColors { get => _AccentColors; }

            public List<string> Themes = new List<string>()
        {
            "Red", "Green", "Blue", "Purple", "Orange", "Lime", "Emerald", "Teal", "Cyan", "Cobalt", "Indigo",
            "Violet", "Pink", "Magenta", "Crimson", "Amber", "Yellow", "Brown", "Olive", "Steel", "Mauve", "Taupe", "Sienna"
        };
            /// <summary>
            /// -1 means no accent chosen; OnFrmLoadedExec sets it from the stored theme, and
            /// OnThemeSelectionChangedExec indexes Themes with it, so it must be in range by then.
            /// </summary>
            private int _AccentSel = -1;
            public int AccentSel { get => _AccentSel; set { _AccentSel = value; OnPropertyChanged(nameof(AccentSel)); } }
            private bool _IsDefault = false;
            public bool IsDefault { get => _IsDefault; set { _IsDefault = value; OnPropertyChanged(nameof(IsDefault)); } }
        }
        #endregion

        public Settings()
        {
            FrmLoadedCmd = new RelayCommand(OnFrmLoadedExec);

            appAppearance = new Appearance();
            ThemeSelectionChangedCmd = new RelayCommand(OnThemeSelectionChangedExec);

            DrakModeCmd = new RelayCommand(OnDrakModeExec);

            EncodingList = new ObservableCollection<ResourceClass.SplitEncoding>
            {
                new ResourceClass.SplitEncoding{ Id=Encoding.ASCII,Encoding="ASCII"},
                new ResourceClass.SplitEncoding{Id=Encoding.Default,Encoding="Default"},
                new ResourceClass.SplitEncoding{Id=Encoding.Unicode,Encoding="Unicode"},
                new ResourceClass.SplitEncoding{Id=Encoding.UTF32,Encoding="UTF-32"},
                new ResourceClass.SplitEncoding{Id=Encoding.UTF7,Encoding="UTF-7"},
                new ResourceClass.SplitEncoding{
                    Id=Encoding.UTF8,
                    Encoding="UTF-8"
                },
            };
            // Selects the last entry, index Count - 1 = 5, which is UTF-8, matching the encoding
            // MainViewModel seeds.
            EncodingSel = EncodingList.Count - 1;
            SaveSettingsCmd = new RelayCommand((e) => OnSaveSettingsExec());
        }

        /// <summary>
        /// As async void it is awaited by nobody, so every exception from building or saving is
        /// caught here and shown in a dialog.
        /// </summary>
        private async void OnSaveSettingsExec()
        {
            try
            {
                // Same shape as the defaults MainViewModel seeds; ElmDepth fills both Depth
                // entries, so the depth is shared between methods.
                var _dicDet = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>()
                {
                    {"Element",new System.Collections.Generic.Dictionary<string, string>()
                    {
                        { "Number",AfterElmNo.ToString()},
                        { "Depth",ElmDepth.ToString()},
                    } },
                      {"Files",new System.Collections.Generic.Dictionary<string, string>()
                    {
                        { "Number",FilesNo.ToString()},
                        { "Depth",ElmDepth.ToString()},
                    } }
                };

                // IsElement alone decides the method: when it is false, Files is stored.
                var _dicMethod = new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "Method",IsElement?"Element":"Files"},
                        { "Detail",JsonConvert.SerializeObject(_dicDet)}

                };

                var _dicScript = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"Language",IsPowerShell?"PowerShell":IsWSH? "WSH" :"DOS" },
                    {"Format",IsFull?"Full":"Command" }
                };

                // The encoding is stored as the selected entry's code page number and display
                // name.
                var splitSettings = new ResourceClass.SplitSettings
                {
                    Method = _dicMethod,
                    Encoding = new System.Collections.Generic.Dictionary<string, string>()
                    {
                        { "Id",EncodingList[EncodingSel].Id.CodePage.ToString()},
                        { "Name", EncodingList[EncodingSel].Encoding}
                    },
                    SplitScript = _dicScript
                };
                Properties.Settings.Default["splitSettings"] = JsonConvert.SerializeObject(splitSettings, Newtonsoft.Json.Formatting.Indented);


                Properties.Settings.Default.Save();
                // The dialog title and text are looked up in application resources by key.
                await MetroWindow.ShowMessageAsync(Application.Current.FindResource("successfully").ToString(), Application.Current.FindResource("settingSucc").ToString(), MessageDialogStyle.Affirmative, new MetroDialogSettings { ColorScheme = MetroDialogColorScheme.Accented });
            }
            catch (Exception ex)
            {
                await MetroWindow.ShowMessageAsync("Error", ex.Message);

            }

        }

        /// <summary>
        /// Re-applies the theme with the current accent and the new IsDarkMode value, which also
        /// saves it.
        /// </summary>
        private void OnDrakModeExec(object obj)
        {
            OnThemeSelectionChangedExec(null);
        }

        /// <summary>
        /// Initializing & importing Values to Form
        /// </summary>
        /// <param name="obj"></param>
        private void OnFrmLoadedExec(object obj)
        {
            // A null sender takes the reset branch of MainViewModel's handler, clearing input,
            // size and output; a MainViewModel must have subscribed first.
            MainViewModel.ChangeFileEventHandler.Invoke(null, null);

            // Reads appTheme without an empty check, relying on MainViewModel having seeded it.
            var appTheme = JsonConvert.DeserializeObject<ResourceClass.AppTheme>(Properties.Settings.Default["appTheme"].ToString());
            // Linear search by name; with no match AccentSel keeps its previous value.
            for (int i = 0; i < appAppearance.Themes.Count; i++)
            {
                if (appAppearance.Themes[i] == appTheme.ColorScheme)
                {
                    appAppearance.AccentSel = i;
                    break;
                }
            }
            // Any base scheme other than Light, not only Dark, turns dark mode on.
            IsDarkMode = appTheme.BaseColorScheme != "Light";

            // With splitSettings empty nothing below runs and the form defaults stay.
            if (!String.IsNullOrEmpty(Properties.Settings.Default["splitSettings"].ToString()))
            {
                var _SplitSettings = JsonConvert.DeserializeObject<ResourceClass.SplitSettings>(Properties.Settings.Default["splitSettings"].ToString());


                // Detail holds a JSON string, so it is deserialized again into the per-method map
                // of Number and Depth.
                var dicDetail = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(_SplitSettings.Method["Detail"].ToString());

                // Any method name other than Element is treated as Files.
                if (_SplitSettings.Method["Method"].ToString() == "Element")
                {
                    IsElement = true;
                    IsFiles = false;
                }
                else
                {
                    IsElement = false;
                    IsFiles = true;
                }
                // Both numbers are restored whichever method is stored, so the form keeps the
                // value of the inactive method too.
                AfterElmNo = Convert.ToInt32(dicDetail["Element"]["Number"].ToString());
                FilesNo = Convert.ToInt32(dicDetail["Files"]["Number"].ToString());
                // Depth comes from the stored method's entry, for example Files.Depth when Method
                // is Files; settings saved here write the same depth to both entries.
                ElmDepth = Convert.ToInt32(dicDetail[_SplitSettings.Method["Method"].ToString()]["Depth"].ToString());
                // Matches the code page text against the stored Id; with no match EncodingSel
                // keeps its current value.
                for (int i = 0; i < EncodingList.Count; i++)
                {
                    if (EncodingList[i].Id.CodePage.ToString() == _SplitSettings.Encoding["Id"])
                    {
                        EncodingSel = i;
                        break;
                    }
                }
                // Only Full selects the full format; any other value selects single.
                if (_SplitSettings.SplitScript["Format"].ToString() == "Full")
                {
                    IsFull = true;
                    IsSingle = false;
                }
                else
                {
                    IsSingle = true;
                    IsFull = false;
                }
                // WSH and DOS are matched by name; any other value, including PowerShell, selects
                // PowerShell.
                if (_SplitSettings.SplitScript["Language"].ToString() == "WSH")
                {
                    IsWSH = true;
                    IsPowerShell = false;
                    IsDOS = false;
                }
                else if (_SplitSettings.SplitScript["Language"].ToString() == "DOS")
                {
                    IsWSH = false;
                    IsPowerShell = false;
                    IsDOS = true;
                }
                else
                {
                    IsPowerShell = true;
                    IsWSH = false;
                    IsDOS = false;
                }

            }
        }

        /// <summary>
        /// Call Method to change theme
        /// </summary>
        /// <param name="obj"></param>
        private void OnThemeSelectionChangedExec(object obj)
        {
            // Builds the theme from the dark-mode flag and the selected accent; for example dark
            // mode with AccentSel 7 gives Teal and the name Dark.Teal.
            var baseColor = IsDarkMode ? "Dark" : "Light";
            var appTheme = new ResourceClass.AppTheme
            {
                BaseColorScheme = baseColor,
                ColorScheme = appAppearance.Themes[appAppearance.AccentSel],
                Name = baseColor + "." + appAppearance.Themes[appAppearance.AccentSel]
            };
            // Saved before it is applied, in the JSON shape InitDefaultSettings reads on the next
            // start.
            Properties.Settings.Default["appTheme"] = JsonConvert.SerializeObject(appTheme, Newtonsoft.Json.Formatting.Indented);
            Properties.Settings.Default.Save();

            ControlzEx.Theming.ThemeManager.Current.ChangeTheme(Application.Current, appTheme.Name);
        }
    }
}
