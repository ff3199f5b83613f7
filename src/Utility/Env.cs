/*
 * Holds the application's shared static settings and state: the base folder that CommonFuncs
 * prefixes to file names, fixed names and addresses, and the license status and add-on list that
 * InAppPurchase fills at run time. Every member is static, so all callers share one copy.
 */
using DesktopBridge;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Windows.Services.Store;

namespace Wpf.Utility
{
    public static class Env
    {
        public static DesktopBridge.Helpers DBHelper;
        /// <summary>
        /// Read once from the application domain; CommonFuncs appends a backslash and a relative
        /// file name.
        /// </summary>
        public static readonly string CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        public static string AppName = "XML Splitter";
        public static string AppVersion = "1.1.7";
        public enum AppLicense
        {
            Trial = 0,
            EndedTrial = 1,
            IsFull = 2
        }

        public readonly static string KeyId = @"<KEY_ID>";
        public readonly static string PrivateKey = "<PRIVATE_KEY>";
        public readonly static string SubKeyReg = @"SOFTWARE\XmlSplitter";
        public readonly static string EncryptReg = "EncryptReg";
        public readonly static string ResInfo = "ResInfo";

        public readonly static string PurchaseLink = @"http://www.vendor.example";
        public readonly static string Website = @"http://www.vendor.example";
        public readonly static string EmailSupport = "info@vendor.example";

        //check message in mainwindow with this condition, with false there is a call to the mesage
       public static bool ShowEndedTrial = false;

        public static string DownloadNewVersion = "http://www.vendor.example";//download from web
        public static string DownloadNewVersionUwp = @"ms-windows-store://pdp/?productid=";//open app to view update

        //Uri informations
        public static string XmlVersion = "http://vendor.example/XmlSplitter/version.xml";

        /// <summary>
        /// Starts as IsFull; InAppPurchase.InitializeAddOnsList sets IsFull when an active add-on
        /// matches and otherwise leaves it unchanged.
        /// </summary>
        public static AppLicense AppStatus = AppLicense.IsFull;

        public static int TrialDays = 30000;
        public static Dictionary<string,string> AppOnStore = new Dictionary<string,string> { 
        { "GOOGLE", "http://www.vendor.example"},
        { "APPLE", "http://www.vendor.example"},
        { "AMAZON", "http://www.vendor.example"},
        {"MSApp","http://www.vendor.example" }
        };


        /// <summary>
        /// Filled by InitializeAddOnsList only when no active add-on matches; it is never cleared
        /// there, so a second call appends the products again.
        /// </summary>
        public static ObservableCollection<StoreProduct> AddOns { get; set; } = new ObservableCollection<Windows.Services.Store.StoreProduct>();
        /// <summary>
        /// Matched as a prefix of each add-on's SkuStoreId, not compared whole.
        /// </summary>
        public static string ProductId = "<STORE_PRODUCT_ID>";

        public static InAppPurchase inAppPurchase;
        public static bool IsRunningAsUwp = false;
        public static string TempFileViewer = "tmp.xml";

    }
}
