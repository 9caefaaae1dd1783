/*
 * A Windows Forms window lists chosen images and lets the user edit the target size of the
 * selected one. It saves resized copies as PNG files next to the originals, and checks for and
 * downloads updates. The selected list item is the shared state: choosing it copies its sizes into
 * the two spinners, and editing a spinner writes back to it. Every button runs its job through one
 * wrapper that shows failures in a message box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Quadatec.Apps.ImageResizer.CommonCode;

namespace Quadatec.Apps.ImageResizer.Scenes
{
    class ImageResizerScene : Form
    {
        readonly ListBox images = new ListBox { Width = 270, Height = 130 };
        readonly Label oldSize = new Label { AutoSize = true };
        readonly NumericUpDown newWidth = new NumericUpDown { Maximum = 100000, Enabled = false };
        readonly NumericUpDown newHeight = new NumericUpDown { Maximum = 100000, Enabled = false };
        readonly ProgressBar progress = new ProgressBar();
        readonly Label received = new Label { AutoSize = true };
        readonly Updater updater;

        public ImageResizerScene()
        {
            // The progress callback fills the bar and byte counter. Only the completion callback
            // reports the download outcome, so CheckUpdate shows nothing after downloading.
            this.updater = new Updater((percent, kb, totalKb) =>
            {
                progress.Value = percent;
                received.Text = $"{kb} / {totalKb} KB";
            }, (error, path) => MessageBox.Show(error?.Message ?? $"Saved to {path}"));
            images.SelectedIndexChanged += (s, e) =>
            {
                ImageUnit unit = (ImageUnit)images.SelectedItem;
                oldSize.Text = $"Original: {unit.OldWidth} x {unit.OldHeight}";
                newWidth.Value = (decimal)unit.NewWidth;
                newHeight.Value = (decimal)unit.NewHeight;
                // The spinners stay disabled until an item is selected, so the user cannot edit a
                // size with nothing selected.
                newWidth.Enabled = newHeight.Enabled = true;
            };
            newWidth.ValueChanged += (s, e) => ((ImageUnit)images.SelectedItem).NewWidth = (double)newWidth.Value;
            newHeight.ValueChanged += (s, e) => ((ImageUnit)images.SelectedItem).NewHeight = (double)newHeight.Value;
            this.Controls.Add(new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                Controls = { images, NewButton("Add images", AddImages), oldSize, newWidth, newHeight,
                    NewButton("Resize", ResizeImages), NewButton("Check for updates", CheckUpdate), progress, received }
            });
        }

        Button NewButton(string text, Func<Task> job)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += async (s, e) =>
            {
                try
                {
                    // Catching here keeps a failing job from escaping the async void click
                    // handler.
                    await job();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            };
            return button;
        }

        async Task AddImages()
        {
            OpenFileDialog dialog = new OpenFileDialog { Multiselect = true };
            // On cancel FileNames is empty, so nothing is added.
            dialog.ShowDialog();
            foreach (string path in dialog.FileNames)
            {
                // Reading each file runs off the UI thread, and the await resumes on the UI thread
                // before the list is touched.
                images.Items.Add(await Task.Run(() => new ImageUnit(new FileInfo(path))));
            }
        }

        async Task ResizeImages()
        {
            foreach (ImageUnit unit in images.Items)
            {
                using (Image img = await Resizer.Resize(unit.NewHeight, unit.NewWidth, unit.ImageInfo.FullName))
                {
                    // The name uses the result's actual size, so C:\pics\cat.jpg at 11 by 7
                    // becomes C:\pics\cat_11x7.png.
                    img.Save(Path.ChangeExtension(unit.ImageInfo.FullName, null) + $"_{img.Width}x{img.Height}.png");
                }
            }
            MessageBox.Show($"{images.Items.Count} images saved");
        }

        async Task CheckUpdate()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            if (!await updater.CheckUpdateIfAvailable())
            {
                MessageBox.Show($"{Updater.CURRENT_VERSION} is the latest version");
            }
            else if (MessageBox.Show($"Version {updater.NewVersion}: {updater.Message}\nDownload it?", "Update", MessageBoxButtons.YesNo) == DialogResult.Yes
                && dialog.ShowDialog() == DialogResult.OK)
            {
                await updater.DownloadApplication(dialog.FileName);
            }
        }
    }
}
