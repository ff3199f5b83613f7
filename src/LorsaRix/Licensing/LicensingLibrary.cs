using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LorsaRix.Licensing.Server;

namespace LorsaRix.Licensing
{
    /// <summary>
    /// Trial and licence state of one product, kept in its licence file as "name=value" lines:
    /// FirstUse, the day of first use, and Email and Key once the licence server accepted them.
    /// </summary>
    public class LicensingLibrary
    {
        private readonly string _productCode;
        private readonly string _productName;
        private readonly string _serverAddress;

        /// <param name="licenseFile">The licence file; empty gives "productCode.lic" in the
        /// program's folder when a file can be created there, else in the user's local application
        /// data.</param>
        /// <param name="serverAddress">The licence server's address; empty gives webSite.</param>
        public LicensingLibrary(string productCode, string productName, string webSite, string licenseFile, string serverAddress)
        {
            _productCode = productCode;
            _productName = productName;
            _serverAddress = string.IsNullOrEmpty(serverAddress) ? webSite : serverAddress;
            if (string.IsNullOrEmpty(licenseFile))
            {
                string folder = Util.GetCurrentDirectory();
                if (!Util.Writable(folder))
                {
                    folder = Util.PathSlash(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                }
                licenseFile = folder + productCode + ".lic";
            }
            LicenseFile = licenseFile;
        }

        public string LicenseFile { get; }
        public int TrialDays { get; set; }
        public bool LicensedUser { get; private set; }

        /// <summary>
        /// The key held, or null.
        /// </summary>
        public string License { get; private set; }

        /// <summary>
        /// One line on the licence state, or on why the last registration failed.
        /// </summary>
        public string AdditionalInfo { get; private set; }

        /// <summary>
        /// True while a licence is held or fewer than TrialDays days have passed since the first
        /// use, which the first call records.
        /// </summary>
        public bool CheckLicense()
        {
            var values = Read();
            if (!values.ContainsKey("FirstUse"))
            {
                values["FirstUse"] = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                Write(values);
            }

            values.TryGetValue("Email", out string email);
            values.TryGetValue("Key", out string key);
            // A key in the file counts only while the licence server accepts it.
            License = key != null && LicenseServer.Activate(_serverAddress, _productCode, email, key) == null ? key : null;
            LicensedUser = License != null;
            if (LicensedUser)
            {
                AdditionalInfo = string.Format("{0} is licensed to {1}.", _productName, email);
                return true;
            }

            int daysLeft = TrialDays - (DateTime.Today - Util.cDate(values["FirstUse"])).Days;
            AdditionalInfo = daysLeft > 0 ? string.Format("Trial version: {0} days left.", daysLeft) : "The trial period is over.";
            return daysLeft > 0;
        }

        /// <summary>
        /// Asks the licence server to activate key for email, and keeps both when it accepts them.
        /// </summary>
        public bool Register(string email, string key)
        {
            string refusal = LicenseServer.Activate(_serverAddress, _productCode, email, key);
            if (refusal != null)
            {
                AdditionalInfo = refusal;
                return false;
            }

            var values = Read();
            values["Email"] = email;
            values["Key"] = key;
            Write(values);
            CheckLicense();
            return LicensedUser;
        }

        private Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(LicenseFile))
            {
                foreach (string line in File.ReadAllLines(LicenseFile))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        values[line.Substring(0, separator)] = line.Substring(separator + 1);
                    }
                }
            }
            return values;
        }

        private void Write(Dictionary<string, string> values)
        {
            File.WriteAllLines(LicenseFile, values.Select(v => v.Key + "=" + v.Value));
        }
    }
}
