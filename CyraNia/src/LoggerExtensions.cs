/*
 * Adds an extension method on an NLog logger that writes one Error entry holding a readable report
 * of an exception. The report gives its type, message, source, target site and stack, then the
 * same fields for one level of inner exception; deeper inner exceptions are not listed.
 * GetBackTraceData builds each stack text from frame data with file and line information, and
 * falls back to the runtime's own StackTrace string.
 */
using System;
using System.Text;

namespace CyraNia
{
    static class LoggerExtensions
    {
        /// <summary>
        /// Logs CyraNia version of exceptions
        /// </summary>
        public static void LogSafTException(this NLog.Logger logger, Exception exception)
        {
            var exceptionStringBuilder = new StringBuilder();
            exceptionStringBuilder.AppendLine("Caught Exception");
            exceptionStringBuilder.AppendLine("Exception of type " + exception.GetType().ToString());
            exceptionStringBuilder.AppendLine("    message: " + exception.Message);
            exceptionStringBuilder.AppendLine("    source:  " + exception.Source);
            exceptionStringBuilder.AppendLine("    target site:" + exception.TargetSite);
            exceptionStringBuilder.AppendLine("    stack:   " + GetBackTraceData(exception));
            if (exception.InnerException != null)
            {
                exceptionStringBuilder.AppendLine("    inner exception of type:   " + exception.InnerException.GetType().ToString());
                exceptionStringBuilder.AppendLine("        message: " + exception.InnerException.Message);
                exceptionStringBuilder.AppendLine("        source:  " + exception.InnerException.Source);
                exceptionStringBuilder.AppendLine("        target site:" + exception.InnerException.TargetSite);
                exceptionStringBuilder.AppendLine("        stack:   " + GetBackTraceData(exception.InnerException));
            }
            // The exception object is passed along with the text, so NLog layouts that render
            // exceptions still receive it.
            logger.ErrorException(exceptionStringBuilder.ToString(), exception);
        }

        /// <summary>
        /// Gets the backtrace from an exception, enough to locate the file it came from.
        /// </summary>
        private static string GetBackTraceData(Exception ex)
        {
            var stringBuilder = new StringBuilder();
            // The true argument asks for file names and line numbers. Without symbol files these
            // come back as null and 0, so such frames read as "Unknown file" at 0.
            var stackTrace = new System.Diagnostics.StackTrace(ex, true);
            var frames = stackTrace.GetFrames();
            if (frames != null)
            {
                foreach (var frame in frames)
                {
                    var file = frame.GetFileName();
                    if (!String.IsNullOrEmpty(file)) file = System.Net.WebUtility.HtmlEncode(file);
                    // Only pairs of backslashes are doubled, for example \\share becomes
                    // \\\\share. A path such as C:\src\a.cs, with single backslashes, is
                    // unchanged.
                    var encodedFile = (file ?? "Unknown file").Replace(@"\\", @"\\\\");
                    var method = frame.GetMethod();
                    // One frame to a line.
                    if (stringBuilder.Length > 0) stringBuilder.AppendLine();
                    // Each line reads "method in file at line", for example "Void Run() in
                    // C:\src\a.cs at 42".
                    stringBuilder.AppendFormat("{2} in {0} at {1}", encodedFile, frame.GetFileLineNumber(), method);
                }
            }
            var result = stringBuilder.ToString();
            // When there are no frames the built text is empty, so the runtime's StackTrace string
            // is returned instead.
            if (!String.IsNullOrEmpty(result)) return result;
            return ex.StackTrace;
        }
    }
}
