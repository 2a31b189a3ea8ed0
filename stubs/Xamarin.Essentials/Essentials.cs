// Stand-in for the platform part of the Xamarin.Essentials package: the app compiles against the
// package itself, and the head is given this assembly in its place. Only the members the app
// calls, with the package's signatures.
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public enum BrowserTitleMode
    {
        Default = 0,
        Show = 1,
        Hide = 2
    }

    public static class ExperimentalFeatures
    {
        public static void Enable(params string[] featureNames)
        {
        }
    }

    public static class Connectivity
    {
        /// <summary>
        /// Internet while a network interface other than the loopback one is up.
        /// </summary>
        public static NetworkAccess NetworkAccess
        {
            get
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        return NetworkAccess.Internet;
                    }
                }
                return NetworkAccess.None;
            }
        }
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
        public BrowserTitleMode TitleMode { get; set; }
        public System.Drawing.Color? PreferredToolbarColor { get; set; }
        public System.Drawing.Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        /// <summary>
        /// The device's browser: writes the address it opens to standard output.
        /// </summary>
        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.WriteLine("Browser: " + uri.AbsoluteUri);
            return Task.FromResult(true);
        }
    }
}
