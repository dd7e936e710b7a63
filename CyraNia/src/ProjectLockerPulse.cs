/*
 * Acts as an NLog target that turns Error-level log events into XML notices and posts them to a
 * remote error-reporting service. Write takes the event's exception, or wraps the message in a new
 * one. GetNoticeData then assembles the notice from user, environment, request, error and notifier
 * sections, each built by its own helper. PostXMLTransaction sends the body over HTTP. Any failure
 * is shown in a message box and logged again with a marker message that Write ignores, so a failed
 * post does not set off another post.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Web;
using System.Collections;
using System.Xml;
using NLog;
using NLog.Targets;
using System.Security;
using System.Security.Principal;

namespace CyraNia
{
    /// <summary>
    /// Sends exceptions to Projectlocker
    /// </summary>
    [Target("ProjectLocker Pulse")]
    class ProjectLockerPulse : TargetWithLayout
    {
        /// <summary>
        /// Notices are posted to this endpoint. The key below travels inside each notice body, not
        /// in a request header.
        /// </summary>
        private const string PulseUrl = "https://errors.projectlocker.com/notifier_api/v2/notices";
        private const string PulseKey = "YOUR_PROJECTLOCKER_API_KEY";
        /// <summary>
        /// These optional tables are written out as the cgi-data, session and params sections, and
        /// a null table leaves its section out. Every key and value is turned into text with
        /// ToString, so entries must not be null.
        /// </summary>
        public System.Collections.Hashtable hashtableCGIData { get; set; }
        public System.Collections.Hashtable hashtableSessionData { get; set; }
        public System.Collections.Hashtable hashtableParamsData { get; set; }

        /// <summary>
        /// Sends the XML text as UTF-8 and reads the reply only for status 200. Every exception is
        /// caught here, so Write never sees one; each is shown to the user and logged under the
        /// message "ProjectLockerPulse".
        /// </summary>
        private static XmlDocument PostXMLTransaction(string v_strURL, string v_objXMLDoc)
        {
            XmlDocument objTransResult = null;
            HttpWebResponse oResponse = null;
            Stream objRequestStream = null;
            Stream objResponseStream = null;

            var objHTTPRequest = (HttpWebRequest)WebRequest.Create(v_strURL.Clone().ToString());
            try
            {
                // First convert the XML document to raw data so the string 
                // can be sent via HTTP.
                byte[] btSendData = Encoding.UTF8.GetBytes(v_objXMLDoc);

                // Set up the HTTP request to post the XML.
                objHTTPRequest.Method = "POST";
                // The length is the byte count, not the character count, so a non-ASCII character
                // such as é counts as two bytes.
                objHTTPRequest.ContentLength = btSendData.Length;
                objHTTPRequest.ContentType = "application/xml; encoding='utf-8'";
                // Find the proxy used for the error service.
                Uri proxyUrl = objHTTPRequest.Proxy.GetProxy(new Uri("https://errors.projectlocker.com/"));

                // Bypass the internal proxy.
                if (proxyUrl.AbsoluteUri.Contains("http://office-proxy.example:3128/"))
                {
                    // With the proxy removed, the request connects directly. This happens only
                    // when the system proxy picked for the service's host matches one particular
                    // address.
                    objHTTPRequest.Proxy = null;    //The null basically sets the IWebProxy() object to NULL
                }

                // Transmit the XML transaction.
                objRequestStream = objHTTPRequest.GetRequestStream();
                // The whole body has to be written before GetResponse is called.
                objRequestStream.Write(btSendData, 0, btSendData.Length);

                // Confirm the method type.
                objHTTPRequest.Method = "POST";

                // Transmit the transaction and confirm that we have got a valid response
                oResponse = (HttpWebResponse)objHTTPRequest.GetResponse();
                // GetResponse throws a WebException for error statuses, so this test only passes
                // over other success codes such as 201, whose body is then not read.
                if (oResponse.StatusCode == HttpStatusCode.OK)
                {
                    // The transaction was successful; read the response.
                    objResponseStream = oResponse.GetResponseStream();
                    var objStreamReader = new StreamReader(objResponseStream);
                    var strResponseStrm = objStreamReader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                // A failed post stops the user with a dialog showing the full text report of the
                // exception.
                MessageBox.Show(ErrorString(ex), "Failed to report error to Projectlocker");
                // The message "ProjectLockerPulse" is what lets Write recognise this entry and
                // skip it, so a failing service does not cause an endless chain of posts.
                LogManager.GetCurrentClassLogger()
                       .ErrorException("ProjectLockerPulse", ex);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ErrorString(ex), "Failed to report error to Projectlocker");
                LogManager.GetCurrentClassLogger()
                       .ErrorException("ProjectLockerPulse", ex);
            }
            finally
            {
                // These are closed whether or not the post succeeded. Any of them may still be
                // null if the failure came before it was opened.
                if (objRequestStream != null) objRequestStream.Close();
                if (objResponseStream != null) objResponseStream.Close();
                if (oResponse != null) oResponse.Close();
            }
            return objTransResult;
        }

        /// <summary>
        /// Converts an exception into an error string
        /// </summary>
        private static string ErrorString(Exception exception)
        {
            // Builds the plain-text report shown in the failure dialog: the exception's type,
            // message, source, target site and stack, plus one level of inner exception.
            var exceptionStringBuilder = new StringBuilder();
            exceptionStringBuilder.AppendLine("Caught Exception");
            exceptionStringBuilder.AppendLine("Exception of type " + exception.GetType().ToString());
            exceptionStringBuilder.AppendLine("    message: " + exception.Message);
            exceptionStringBuilder.AppendLine("    source:  " + exception.Source);
            exceptionStringBuilder.AppendLine("    target site:" + exception.TargetSite);
            exceptionStringBuilder.AppendLine("    stack:   " + GetBackTraceText(exception));
            if (exception.InnerException != null)
            {
                exceptionStringBuilder.AppendLine("    inner exception of type:   " + exception.InnerException.GetType().ToString());
                exceptionStringBuilder.AppendLine("        message: " + exception.InnerException.Message);
                exceptionStringBuilder.AppendLine("        source:  " + exception.InnerException.Source);
                exceptionStringBuilder.AppendLine("        target site:" + exception.InnerException.TargetSite);
                exceptionStringBuilder.AppendLine("        stack:   " + GetBackTraceText(exception.InnerException));
            }
            return exceptionStringBuilder.ToString();
        }

        /// <summary>
        /// Gets the backtrace from an exception, enough to locate the file it came from.
        /// </summary>
        private static string GetBackTraceText(Exception ex)
        {
            // Produces one "method in file at line" line per frame, and falls back to
            // ex.StackTrace when the trace has no frames.
            var stringBuilder = new StringBuilder();
            var stackTrace = new System.Diagnostics.StackTrace(ex, true);
            var frames = stackTrace.GetFrames();
            if (frames != null)
            {
                foreach (var frame in frames)
                {
                    var file = frame.GetFileName();
                    // Paths are HTML-encoded here, so an & in a path appears as &amp; in the
                    // dialog.
                    if (!String.IsNullOrEmpty(file)) file = System.Net.WebUtility.HtmlEncode(file);
                    var encodedFile = (file ?? "Unknown file").Replace(@"\\", @"\\\\");
                    var method = frame.GetMethod();
                    // One frame to a line.
                    if (stringBuilder.Length > 0) stringBuilder.AppendLine();
                    stringBuilder.AppendFormat("{2} in {0} at {1}", encodedFile, frame.GetFileLineNumber(), method);
                }
            }
            var result = stringBuilder.ToString();
            if (!String.IsNullOrEmpty(result)) return result;
            return ex.StackTrace;
        }

        /// <summary>
        /// Gets the data about the current user from Windows
        /// </summary>
        private string GetCurrentUserData()
        {
            // The username, email and name elements are fixed literal text. Only the id comes from
            // Windows.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<current-user>");
            stringBuilder.AppendLine("<username>current-username</username>");
            stringBuilder.AppendLine("<email>current-email</email>");
            stringBuilder.AppendLine("<name>current-name</name>");

            WindowsIdentity wi = WindowsIdentity.GetCurrent();
            if (wi != null)
            {
                var user = wi.User;
                if (user != null)
                {
                    // AccountDomainSid drops the final relative id, so accounts of one domain or
                    // machine share a value: S-1-5-21-1-2-3-1001 gives S-1-5-21-1-2-3.
                    stringBuilder.AppendLine("<id>" + user.AccountDomainSid + "</id>");
                }
            }
            else
            {
                stringBuilder.AppendLine("<id></id>");
            }
            stringBuilder.AppendLine("</current-user>");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns XML looking like a browser error 
        /// </summary>
        private string GetNoticeData(string APIKey, Exception ex)
        {
            // ex must not be null: the request and error sections read its TargetSite, declaring
            // type and stack frames, which are empty for an exception that was never thrown. The
            // API key travels inside the notice body.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            stringBuilder.AppendLine("<notice version=\"version1\">");
            stringBuilder.AppendLine(GetCurrentUserData());
            stringBuilder.AppendLine(GetServerEnvironmentData());
            stringBuilder.AppendLine(GetRequestData(ex));
            stringBuilder.AppendLine(GetErrorData(ex));
            stringBuilder.AppendLine(GetNotifierData());
            // The key element is added without a line break, so the closing notice tag follows it
            // on the same line. The key is not escaped.
            stringBuilder.AppendFormat(" <api-key>{0}</api-key>", APIKey);
            stringBuilder.AppendLine("</notice>");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Fill out the Environment Data
        /// </summary>
        private string GetServerEnvironmentData()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<server-environment>");
            stringBuilder.AppendLine("<project-root>server-projectname</project-root>");
            // The environment name is the product name, a space, then the product version; the
            // hostname element holds the local machine name. Neither value is escaped.
            stringBuilder.AppendLine("<environment-name>" + Application.ProductName + " " + Application.ProductVersion + "</environment-name>");
            stringBuilder.AppendLine("<app-version>" + Application.ProductVersion + "</app-version>");
            stringBuilder.AppendLine("<hostname>" + Environment.MachineName + "</hostname>");
            stringBuilder.AppendLine("</server-environment>");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Create the data required for the Error
        /// </summary>
        private string GetRequestData(Exception ex)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<request>");
            // Each table helper returns an empty string for a null table, which leaves only a
            // blank line in the request section.
            stringBuilder.AppendLine(GetCGIData(hashtableCGIData));
            stringBuilder.AppendLine(GetSessionData(hashtableSessionData));
            stringBuilder.AppendLine(GetParamsData(hashtableParamsData));
            // TargetSite is null for an exception that was never thrown; both elements are then
            // empty. Names of generated methods and classes hold angle brackets, so both are escaped.
            stringBuilder.AppendLine("<action>" + SecurityElement.Escape(ex.TargetSite?.ToString()) + "</action>");
            // The component element is the full name of the type that declares the method that
            // threw.
            stringBuilder.AppendLine("<component>" + SecurityElement.Escape(ex.TargetSite?.DeclaringType.FullName) + "</component>");
            stringBuilder.AppendLine("<url>request-url</url>");
            stringBuilder.AppendLine("</request>");
            return stringBuilder.ToString();
        }

        private string GetCGIData(Hashtable hashtableCGIData)
        {
            var stringBuilder = new StringBuilder();
            // The null check comes before any output, so a null table gives an empty string rather
            // than an empty cgi-data element.
            if (hashtableCGIData == null) return "";
            stringBuilder.AppendLine("<cgi-data>");
            foreach (DictionaryEntry de in hashtableCGIData)
            {
                // SecurityElement.Escape replaces <, >, &, double quote and apostrophe with
                // entities, so a<b becomes a&lt;b. That lets keys sit inside the quoted attribute
                // and values inside element text.
                stringBuilder.AppendLine("<var key=\"" + SecurityElement.Escape(de.Key.ToString()) + "\">" + SecurityElement.Escape(de.Value.ToString()) + "</var>");
            }
            stringBuilder.AppendLine("</cgi-data>");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Works like GetCGIData, but wraps the entries in a session element.
        /// </summary>
        private string GetSessionData(Hashtable hashtableSessionData)
        {
            var stringBuilder = new StringBuilder();
            if (hashtableSessionData == null) return "";
            stringBuilder.AppendLine("<session>");
            foreach (DictionaryEntry de in hashtableSessionData)
            {
                stringBuilder.AppendLine("<var key=\"" + SecurityElement.Escape(de.Key.ToString()) + "\">" + SecurityElement.Escape(de.Value.ToString()) + "</var>");
            }
            stringBuilder.AppendLine("</session>");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Works like GetCGIData, but wraps the entries in a params element.
        /// </summary>
        private string GetParamsData(Hashtable hashtableParamsData)
        {
            var stringBuilder = new StringBuilder();
            if (hashtableParamsData == null) return "";
            stringBuilder.AppendLine("<params>");
            foreach (DictionaryEntry de in hashtableParamsData)
            {
                stringBuilder.AppendLine("<var key=\"" + SecurityElement.Escape(de.Key.ToString()) + "\">" + SecurityElement.Escape(de.Value.ToString()) + "</var>");
            }
            stringBuilder.AppendLine("</params>");
            return stringBuilder.ToString();
        }

        private string GetErrorData(Exception ex)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<error>");
            stringBuilder.AppendLine(GetBackTraceData(ex));
            // The message is HTML-encoded, so < becomes &lt;. The class element holds the short
            // type name without its namespace, for example InvalidOperationException.
            stringBuilder.AppendFormat("<message>{0}</message>", HttpUtility.HtmlEncode(ex.Message));
            stringBuilder.AppendFormat("<class>{0}</class>", ex.GetType().Name);
            stringBuilder.AppendLine("</error>");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes one self-closing line element per stack frame, with file, line number and
        /// "declaring type - method" attributes. An exception with no frames gives an empty
        /// backtrace element.
        /// </summary>
        private string GetBackTraceData(Exception ex)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<backtrace>");
            var stackTrace = new StackTrace(ex, true);

            // GetFrames can return null, and the empty array then makes the loop run zero times.
            foreach (var frame in stackTrace.GetFrames() ?? new StackFrame[0])
            {
                // HtmlEncode passes a null file name through as null, so a frame without symbol
                // data gets an empty file attribute and number 0.
                var file = HttpUtility.HtmlEncode(frame.GetFileName());
                var encodedFile = (file ?? string.Empty).Replace(@"\\", @"\\\\");
                var method = frame.GetMethod();
                MemberInfo actualMethod = method;
                if (actualMethod != null)
                {
                    stringBuilder.AppendFormat("<line file=\"{0}\" number=\"{1}\" method=\"{2}\" />",
                        encodedFile, frame.GetFileLineNumber(), HttpUtility.HtmlEncode(actualMethod.DeclaringType.ToString() + " - " + method.ToString()));
                }
                else
                {
                    // This branch is reached only when GetMethod returned null, so the method
                    // attribute is empty.
                    stringBuilder.AppendFormat("<line file=\"{0}\" number=\"{1}\" method=\"{2}\" />",
                       encodedFile, frame.GetFileLineNumber(), HttpUtility.HtmlEncode(method?.ToString()));
                }
            }
            stringBuilder.AppendLine("</backtrace>");
            return stringBuilder.ToString();
        }

        private String GetNotifierData()
        {
            // Names the sending program by product name and version; the url element is fixed
            // text.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<notifier>");
            stringBuilder.AppendLine("<url>notifier-url</url>");
            stringBuilder.AppendLine("<version>" + Application.ProductVersion + "</version>");
            stringBuilder.AppendLine("<name>" + Application.ProductName + "</name>");
            stringBuilder.AppendLine("</notifier>");
            return stringBuilder.ToString();
        }

        #region implemented abstract members of NLog.Targets.TargetWithLayout

        protected override void Write(LogEventInfo logEvent)
        {
            // Only events at exactly Error level are reported; Warn and Fatal events are both
            // ignored.
            if (logEvent.Level == LogLevel.Error)
            {
                // Skips this target's own failure entries, and also any other error whose text
                // contains that word in any letter case, such as "projectLockerPulse timeout".
                if (!logEvent.FormattedMessage.ToLowerInvariant().Contains("projectlockerpulse"))
                {
                    // Runs synchronously on the logging thread, so every error waits for the HTTP
                    // post and any message box. An error logged without an exception is reported
                    // with its message.
                    PostXMLTransaction(PulseUrl, GetNoticeData(PulseKey, logEvent.Exception ?? new Exception(logEvent.FormattedMessage)));
                }
            }
        }
        #endregion
    }
}
