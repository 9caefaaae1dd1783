/*
 * Scales an image onto a new bitmap of the requested size inside a thread-pool task; the path
 * overload loads the file, awaits the scaled copy, then disposes the source.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Quadatec.Apps.ImageResizer.CommonCode
{
    internal abstract class Resizer
    {
        public static async Task<Image> Resize(double newHeight, double newWidth, string imgPath)
        {
            using (Image image = Image.FromFile(imgPath))
            {
                return await Resize(newHeight, newWidth, image);
            }
        }

        public static async Task<Image> Resize(double newHeight, double newWidth, Image theImage) 
        {
            return await Task.Run(() => 
            {
                // Sizes are truncated, so 99.7 by 50.2 gives a 99 by 50 bitmap; the caller owns
                // the returned image.
                Image img = new Bitmap((int)newWidth, (int)newHeight);
                using (Graphics gr = Graphics.FromImage(img))
                {
                    gr.DrawImage(theImage, 0, 0, (int)newWidth, (int)newHeight);
                }
                return img;
            });
        }
    }
}
