/*
 * Each test instance writes a blank bitmap to a new temporary file. The tests check that an image
 * unit reads its size and that the resizer honours the requested dimensions. They also check that
 * the updater finds and downloads a version from a local Python stub serving that same bitmap.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Quadatec.Apps.ImageResizer.CommonCode;
using Xunit;

namespace Quadatec.Apps.ImageResizer.Tests
{
    public class JobTests
    {
        readonly string image = Path.GetTempFileName();

        public JobTests()
        {
            // xUnit creates a new instance per test, so each test gets its own 30 by 20 file.
            new Bitmap(30, 20).Save(this.image);
        }

        [Fact]
        public void ImageUnitReadsTheSize()
        {
            ImageUnit unit = new ImageUnit(new FileInfo(image));
            Assert.Equal(new double[] { 30, 20, 30, 20 }, new[] { unit.OldWidth, unit.OldHeight, unit.NewWidth, unit.NewHeight });
        }

        [Fact]
        public async Task ResizerResizesFromPath()
        {
            // Height comes first: 7 and 11 give an 11 by 7 image.
            Assert.Equal(new Size(11, 7), (await Resizer.Resize(7, 11, image)).Size);
        }

        [Fact]
        public async Task UpdaterChecksAndDownloads()
        {
            string target = Path.GetTempFileName(), stub = $"../../../../../../stubs/update_server.py 8765 2.0 Faster {image}";
            TaskCompletionSource<string> done = new TaskCompletionSource<string>();
            // An error settles the task with its message, so a failure surfaces in the path
            // assertion.
            Updater updater = new Updater(delegate { }, (error, path) => done.SetResult(error?.Message ?? path));
            Environment.SetEnvironmentVariable("UPDATE_REPOSITORY", "http://127.0.0.1:8765/repository");
            using (Process server = Process.Start(new ProcessStartInfo("python3", stub) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Waits for the stub's first output line before sending any request.
                server.StandardOutput.ReadLine();
                try
                {
                    Assert.True(await updater.CheckUpdateIfAvailable());
                    Assert.Equal("2.0 Faster", $"{updater.NewVersion} {updater.Message}");
                    await updater.DownloadApplication(target);
                    Assert.Equal(target, await done.Task);
                }
                finally
                {
                    server.Kill();
                }
            }
            Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(target));
        }
    }
}
