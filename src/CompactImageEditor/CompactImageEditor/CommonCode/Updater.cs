/*
 * Reads a JSON update feed and downloads the new build to a file. CheckUpdateIfAvailable stores
 * the link, version and message; DownloadApplication uses that link, fetching it first if it is
 * empty, and starts a WebClient download whose events go to the constructor's callbacks.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Quadatec.Apps.ImageResizer.CommonCode
{
    class Updater
    {
        public const string CURRENT_VERSION = "1.9";

        public string NewVersion { get; private set; }
        public string Message { get; private set; }
        private string downloadUrl;
        private string appPath;

        readonly WebClient downloader = new WebClient();

        public Updater(Action<int, int, int> onChange, Action<Exception, string> onComplete)
        {
            // Reports percent, kilobytes received and total kilobytes, each truncated, so 1536
            // bytes reports as 1.
            downloader.DownloadProgressChanged += (s, e) => onChange(e.ProgressPercentage, (int)(e.BytesReceived / 1024.0), (int)(e.TotalBytesToReceive / 1024.0));
            // appPath is read when the download ends, so the callback gets the path from the
            // latest DownloadApplication call.
            downloader.DownloadFileCompleted += (s, e) => onComplete(e.Error, appPath);
        }

        public async Task<bool> CheckUpdateIfAvailable()
        {
            return await Task.Run(async () =>
            {
                using (HttpClient client = new HttpClient())
                {
                    // The feed address comes from UPDATE_REPOSITORY when that variable is set,
                    // otherwise from the built-in default.
                    JObject info = JObject.Parse(await (await client.GetAsync(Environment.GetEnvironmentVariable("UPDATE_REPOSITORY") ?? "https://updates.example/repository")).Content.ReadAsStringAsync());
                    downloadUrl = info.SelectToken("super-resizer.link").ToString();
                    NewVersion = info.SelectToken("super-resizer.version").ToString();
                    Message = info.SelectToken("super-resizer.message").ToString();
                }
                // Any difference counts as an update, not only a higher version.
                return NewVersion != CURRENT_VERSION;
            });
        }

        public async Task DownloadApplication(string filePath)
        {
            if (downloader.IsBusy)
            {
                throw new Exception("Downloader is busy");
            }
            if(string.IsNullOrEmpty(downloadUrl))
            {
                await CheckUpdateIfAvailable();
            }    
            if(string.IsNullOrEmpty(downloadUrl))
            {
                throw new Exception("Please make sure you are connected to the internet");
            }
            appPath = filePath;
            // This call returns at once, so success or failure arrives only through the completion
            // callback.
            downloader.DownloadFileAsync(new Uri(downloadUrl), filePath);
        }
    }
}
