/*
 * Downloads a URL for an smsMessage, reporting progress as a double and taking a cancellation
 * token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.Interfaces
{
    public interface IDownloadService
    {
        Task DownloadFileAsync(string url, IProgress<double> progress, CancellationToken token, smsMessage item);
    }
}
