/*
 * Tests the trial and licence checks of LicensingLibrary against licence files in temporary paths.
 * Because LicenseServer.Activate refuses every key, no test can reach a held licence.
 */
using System;
using System.IO;
using LorsaRix.Licensing;
using Wpf;
using Wpf.Properties;
using Xunit;

namespace XmlSplitter.Tests
{
    public class LicensingTests
    {
        private static LicensingLibrary CreateLibrary(string licenseFile)
        {
            // The empty server address makes the library send keys to Resources.WebSite.
            return new LicensingLibrary("TEST", Resources.ProductName, Resources.WebSite, licenseFile, "")
            {
                TrialDays = int.Parse(Resources.TrialDays)
            };
        }

        [Fact]
        public void AboutBoxReportsTheWholeTrialOnANewInstall()
        {
            // Removing the file removes FirstUse, so the next check records today and finds zero
            // days gone: with TrialDays 30, 30 - 0 gives "30 days left."
            File.Delete(LicenseManager.CreateLicensingLibrary().LicenseFile);

            Assert.Equal("Trial version: " + Resources.TrialDays + " days left.", LicenseManager.GetLicenseInfo());
        }

        [Fact]
        public void TrialEndsAfterTrialDaysAndAKeyTheServerRefusesIsNoLicence()
        {
            string licenseFile = Path.GetTempFileName();
            // FirstUse is exactly TrialDays days back, so daysLeft = TrialDays - TrialDays = 0,
            // which ends the trial. The stored key is refused, so it gives no licence.
            File.WriteAllLines(licenseFile, new[]
            {
                "FirstUse=" + DateTime.Today.AddDays(-int.Parse(Resources.TrialDays)).ToString("yyyy-MM-dd"),
                "Email=user@example.com",
                "Key=ABCDE-FGHIJ-KLMNO-PQRST-UVWXY"
            });
            var library = CreateLibrary(licenseFile);

            Assert.False(library.CheckLicense());
            Assert.False(library.LicensedUser);
            Assert.Null(library.License);
        }

        [Fact]
        public void RegisterRefusedKeyHoldsNoLicence()
        {
            string licenseFile = Path.GetTempFileName();
            var library = CreateLibrary(licenseFile);

            // Register returns false before writing anything, which keeps the refused email and
            // key out of the file, and its refusal becomes AdditionalInfo.
            Assert.False(library.Register("user@example.com", "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY"));
            Assert.False(library.LicensedUser);
            Assert.False(string.IsNullOrEmpty(library.AdditionalInfo));

            library.CheckLicense();
            Assert.Null(library.License);
            Assert.False(library.LicensedUser);
        }
    }
}
