/*
 * Builds the Log folder path from the web application's root, creates it if needed, then appends
 * one space-separated line: local time, page, method, message.
 */
using System;
using System.IO;
using System.Web;

namespace FT
{
    public static class LogWriter
    {
        // Appends one entry to Log/<type>.log in the web application's folder.
        public static void WriteLog(string page, string method, string message, string type)
        {
            string folder = Path.Combine(HttpRuntime.AppDomainAppPath, "Log");
            // CreateDirectory does nothing when the folder already exists, so calling it before
            // every write is harmless.
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, type + ".log"),
                DateTime.Now + " " + page + " " + method + " " + message + Environment.NewLine);
        }
    }
}
