// Stand-in for Plugin.Media: the options the app passes to the camera and gallery, and the file they hand back.
using System.IO;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full,
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }

        public int? MaxWidthHeight { get; set; }

        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public bool? AllowCropping { get; set; }

        public bool SaveToAlbum { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        // A new stream at position 0 on every call: the preview and the upload each read one.
        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }
}
