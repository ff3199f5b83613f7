/*
 * Decides and records whether the app runs in trial mode. LicenseManager builds a fresh licensing
 * object from product resources on each call and checks or registers the license through the
 * library's dialogs. Once a user is licensed, it clears IsTrialMode on ApplicationSettings, a
 * process-wide singleton that wraps the default user settings.
 */
using System;
using System.Reflection;
using LorsaRix.Common;
using LorsaRix.Licensing;
using System.ComponentModel;
using System.Windows;
using Wpf.Properties;
using DesktopBridge;
using Wpf.Utility;
namespace Wpf
{
    class ApplicationSettings : INotifyPropertyChanged
    {
        private Properties.Settings _settings;
        private static readonly ApplicationSettings _instance = new ApplicationSettings();
        private ApplicationSettings()
        {
            this._settings = Properties.Settings.Default;
        }

        public static ApplicationSettings Instance
        {
            get
            {
                return _instance;
            }
        }

        
        /// <summary>
        /// Starts true; in this file only LicenseManager sets it, and only to false.
        /// </summary>
        bool mIsTrialMode = true;
        public bool IsTrialMode
        {
            get
            {
                return this.mIsTrialMode;
            }
            set
            {
                this.mIsTrialMode = value;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    static class LicenseManager
    {
        public static void Register(Window parentWindow)
        {
            var registrationWindow = new LorsaRix_Common_WPF.RegistrationWindow(CreateLicensingLibrary());
            registrationWindow.Owner = parentWindow;

            // ShowDialog returns a nullable bool, so only an explicit true counts as a completed
            // registration; false or null leave the mode unchanged.
            var result = registrationWindow.ShowDialog();

            if (result == true)
            {
                ApplicationSettings.Instance.IsTrialMode = false;
            }
        }

        /// <summary>
        /// A licensed user skips the nag dialog. Otherwise the dialog is shown modally and the
        /// license is checked again; a failing check shuts the application down, and a user who
        /// became licensed leaves trial mode.
        /// </summary>
        public static void CheckLicense(Window parentWindow)
        {
            var l = CreateLicensingLibrary();
            l.CheckLicense();
            if (l.LicensedUser)
            {
                ApplicationSettings.Instance.IsTrialMode = false;
            }
            else
            {
                var NagWindow = new LorsaRix_Common_WPF.NagWindow(l, Properties.Resources.WebSite);
                NagWindow.Owner = parentWindow;
                NagWindow.ShowDialog();
                if (!l.CheckLicense())
                {
                    Application.Current.Shutdown();
                }

                if (l.LicensedUser)
                {
                    ApplicationSettings.Instance.IsTrialMode = false;
                }
                // Only this branch stores the license, so License stays null when the first check
                // already found a licensed user.
                _license = l.License;
            }
        }
        private static string _license;
        public static string License
        {
            get
            {
                return _license; 
            }
        }

        internal static LicensingLibrary CreateLicensingLibrary()
        {
            Version v = Assembly.GetExecutingAssembly().GetName().Version;

            // The product code resource is a format string filled with the assembly's major
            // version, so version 2.3 fills in "2". int.Parse throws if the TrialDays resource is
            // not a number.
            var licensingLibrary = new LicensingLibrary(string.Format(Resources.ProductCode, (object)v.Major.ToString()), Resources.ProductName, Resources.WebSite, "", "")
            {
                TrialDays = int.Parse(Resources.TrialDays),
            };
            return licensingLibrary;
        }

        public static string GetLicenseInfo()
        {
            // Checks the license on a new instance before reading AdditionalInfo from it.
            var l = CreateLicensingLibrary();
            l.CheckLicense();
            return l.AdditionalInfo;
        }
    }
}
