using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MobileInformationService;
using Vallador.Droid;
using Vallador.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

// Xamarin.Forms keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vallador.Tests
{
    /// <summary>
    /// Starts the stand-in service on a free 127.0.0.1 port and the app through MainActivity as
    /// the launcher does, from an empty wish list; then acts as a user. Alerts are answered from
    /// Answers ("Yes" is true), else dismissed.
    /// </summary>
    public sealed class AppDriver : IDisposable
    {
        public readonly string Outbox = Path.Combine(Path.GetTempPath(), "vallador-outbox-" + Guid.NewGuid().ToString("N"));
        public readonly Queue<bool> Answers = new Queue<bool>();
        public readonly List<string> Alerts = new List<string>();
        readonly Service service;
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;

        public AppDriver(string cameraFrame = null, string dataFile = null)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/Mobile_Information_Service.asmx";
            probe.Stop();
            service = new Service(url, dataFile ?? Path.Combine(AppContext.BaseDirectory, "orders.xml"), Outbox);
            service.Start();
            Environment.SetEnvironmentVariable("VALLADOR_SERVICE_URL", url);
            Environment.SetEnvironmentVariable("VALLADOR_CAMERA", cameraFrame);

            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (store.FileExists("Wish List.xml"))
            {
                store.DeleteFile("Wish List.xml");
            }

            Console.SetOut(TextWriter.Synchronized(output));
            new MainActivity().PerformCreate(null);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                lock (Alerts)
                {
                    Alerts.Add(alert.Title);
                }
                alert.SetResult(Answers.Count > 0 && Answers.Dequeue());
            });
        }

        public Page Top => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        public string Output => output.ToString();

        public IEnumerable<string> MenuTitles => Menu.ItemsSource.Cast<MainMenuModel>().Select(item => item.Title);

        ListView Menu => Application.Current.MainPage.Navigation.NavigationStack[0].FindByName<ListView>("lstMainMenu");

        /// <summary>
        /// Taps the menu entry with this title.
        /// </summary>
        public void Choose(string title)
        {
            Menu.NotifyRowTapped(MenuTitles.ToList().IndexOf(title), null);
        }

        /// <summary>
        /// Waits for what the app does off the caller's thread, as after a scan.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            for (int tries = 0; tries < 200 && !condition(); tries++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            Console.SetOut(console);
            service.Stop();
            if (Directory.Exists(Outbox))
            {
                Directory.Delete(Outbox, true);
            }
        }
    }
}
