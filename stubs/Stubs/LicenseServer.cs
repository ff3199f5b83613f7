// Stand-in for the maker's licence server, which is not rebuilt: it refuses every key.
namespace LorsaRix.Licensing.Server
{
    public static class LicenseServer
    {
        /// <summary>
        /// Asks the server at address to activate key for email; gives null when it is accepted,
        /// else the reason it was refused.
        /// </summary>
        public static string Activate(string address, string productCode, string email, string key)
        {
            return string.Format("The licence server {0} refused the key for {1}.", address, productCode);
        }
    }
}
