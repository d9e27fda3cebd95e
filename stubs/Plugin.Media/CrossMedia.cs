// Stand-in for Plugin.Media: a camera and gallery that hand back a small real PNG file written to the temp folder.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static TempFileMedia Current { get; } = new TempFileMedia();
    }

    public class TempFileMedia
    {
        // A 1x1 PNG, the picture this camera and gallery produce.
        static readonly byte[] photo = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(WritePhoto());

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(WritePhoto());

        static MediaFile WritePhoto()
        {
            var path = Path.Combine(Path.GetTempPath(), "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
            File.WriteAllBytes(path, photo);
            return new MediaFile(path);
        }
    }
}
