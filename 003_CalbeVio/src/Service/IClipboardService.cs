/*
 * Copies a string to the clipboard.
 */
using System;

namespace CalbeVio.Service
{
    public interface IClipboardService
    {
        void CopyToClipboard(String text);
    }
}
