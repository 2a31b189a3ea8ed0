// Stand-in for the Xamarin.Forms Android renderer (Xamarin.Forms.Platform.Android). Nothing is
// drawn: Forms.Init gives Xamarin.Forms its platform services, and the activity "shows" each page
// that comes on top as Android does to Forms, writing its title, the text of its labels and its
// list rows, and each alert, to standard output. Alerts are answered by whoever subscribes to
// Page.AlertSignalName, as a user's tap answers them on a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
        {
            // The idiom is always Phone here, while Xamarin.Forms on Android picks Phone or Tablet
            // from the device's screen width.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // This returns an empty dictionary, so the Device.Styles entries that Android supplies
            // are absent in this stub.
            return new ResourceDictionary();
        }
    }

    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        /// <summary>
        /// The theme is always Unspecified, whereas Android reports the device's light or dark
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public string RuntimePlatform => Device.Android;

        // The caller's thread stands for the main thread.
        public void BeginInvokeOnMainThread(Action action)
        {
            action();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // The size is always zero, where Android measures the native view, so layouts get no
            // real sizes here.
            return new SizeRequest(Size.Zero);
        }

        // Nothing is animated, timed, fetched or stored by this stand-in.
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        static readonly object AlertWriter = new object();
        Page shown;

        protected void LoadApplication(Application application)
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(AlertWriter, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(AlertWriter, Page.AlertSignalName, (page, alert) =>
                Console.WriteLine("Alert: " + alert.Title + " | " + alert.Message + " | " + string.Join(" / ", new[] { alert.Accept, alert.Cancel }.Where(button => button != null))));

            Page top = application.MainPage;
            top.IsPlatformEnabled = true;
            if (top is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) => Show(navigation.CurrentPage);
                navigation.Popped += (sender, e) => Show(navigation.CurrentPage);
                navigation.PoppedToRoot += (sender, e) => Show(navigation.CurrentPage);
                top = navigation.CurrentPage;
            }
            Show(top);
        }

        void Show(Page page)
        {
            shown?.SendDisappearing();
            shown = page;
            page.IsPlatformEnabled = true;
            page.SendAppearing();
            Console.WriteLine("[" + page.Title + "]");
            Write(page);
        }

        // Each label on a line of its own, each list row on one line.
        static void Write(Element element)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                if (child is Page tab)
                {
                    Console.WriteLine("[" + tab.Title + "]");
                }

                if (child is Label label)
                {
                    if (label.IsVisible && !string.IsNullOrEmpty(label.Text))
                    {
                        Console.WriteLine(label.Text);
                    }
                }
                else if (child is ListView list)
                {
                    foreach (Cell row in list.TemplatedItems)
                    {
                        Console.WriteLine(string.Join("  ", RowTexts(row)));
                    }
                }
                else
                {
                    Write(child);
                }
            }
        }

        static IEnumerable<string> RowTexts(Element element)
        {
            if (element is TextCell cell)
            {
                return new[] { cell.Text, cell.Detail };
            }
            if (element is Label label)
            {
                return new[] { label.Text };
            }
            return ((IElementController)element).LogicalChildren.SelectMany(RowTexts);
        }
    }
}
