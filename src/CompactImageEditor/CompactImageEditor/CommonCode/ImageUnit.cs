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
            using (Image tmp = Image.FromFile(ImageInfo.FullName))
            {
                this.OldHeight = tmp.Height;
                this.OldWidth = tmp.Width;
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
