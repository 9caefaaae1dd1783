/*
 * Starts the Windows Forms app: it sets visual styles and text rendering defaults before any form
 * exists, then runs the message loop on the resizer window.
 */
using System;
using System.Windows.Forms;
using Quadatec.Apps.ImageResizer.Scenes;

namespace Quadatec.Apps.ImageResizer.CommonCode
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ImageResizerScene());
        }
    }
}
