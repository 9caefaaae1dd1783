/*
 * Wraps an image file with its pixel size, read once at construction, and a target size that
 * starts equal to it; ToString returns only the file name.
 */
using System.Drawing;
using System.IO;

namespace Quadatec.Apps.ImageResizer.CommonCode
{
    class ImageUnit
    {
        public FileInfo ImageInfo { get; }
        public double NewHeight { get; set; }
        public double NewWidth { get; set; }
        public int OldHeight { get; }
        public int OldWidth { get; }

        public ImageUnit(FileInfo imgInfo)
        {
            ImageInfo = imgInfo;
            // The file is opened only to read its size and is disposed at once, so it is not left
            // locked.
            using (Image image = Image.FromFile(ImageInfo.FullName))
            {
                this.OldHeight = image.Height;
                this.OldWidth = image.Width;
            }
            this.NewHeight = OldHeight;
            this.NewWidth = OldWidth;
        }

        public override string ToString()
        {
            return ImageInfo.Name;
        }
    }
}
