// Stand-in for the Toasts.Forms.Plugin package (not served here): the device's toast writes
// "Title: Description" to standard output.
using System;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public interface INotificationOptions
    {
        string Title { get; }
        string Description { get; }
    }

    public interface INotificationResult
    {
    }

    public interface IToastNotificator
    {
        Task<INotificationResult> Notify(INotificationOptions options);
    }

    public class NotificationOptions : INotificationOptions
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class ToastNotification : IToastNotificator
    {
        class NotificationResult : INotificationResult
        {
        }

        public Task<INotificationResult> Notify(INotificationOptions options)
        {
            Console.WriteLine(options.Title + ": " + options.Description);
            // The task completes at once with an empty result, whereas the plugin's result reports
            // how the toast ended, such as tapped, dismissed or timed out.
            return Task.FromResult<INotificationResult>(new NotificationResult());
        }
    }
}
