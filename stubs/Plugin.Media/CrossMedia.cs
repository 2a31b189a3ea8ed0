// Stand-in for the Xam.Plugin.Media package (not served here): only the camera check the app
// calls. The camera is there when the file named by VALLADOR_CAMERA exists.
using System;
using System.IO;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable
        {
            get
            {
                string frame = Environment.GetEnvironmentVariable("VALLADOR_CAMERA");
                return !string.IsNullOrEmpty(frame) && File.Exists(frame);
            }
        }
    }
}
