// Stand-in for Elmah and Elmah.Contrib.WebApi (not served; ElmahCore is for ASP.NET Core): ErrorLog.GetDefault(ctx).Log(new Error(ex))
// and the Web API exception logger write each error (time, id, type, message, request, stack) to App_Data/errors.log of the site.
using System;
using System.Text;
using System.Web;
using System.Web.Http.ExceptionHandling;

namespace Elmah
{
    public class Error
    {
        public Error(Exception e) : this(e, HttpContext.Current)
        {
        }

        public Error(Exception e, HttpContext context) : this(e, context == null ? null : new HttpContextWrapper(context))
        {
        }

        internal Error(Exception e, HttpContextBase context)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }
            var baseException = e.GetBaseException();
            Exception = e;
            Type = baseException.GetType().FullName;
            Message = baseException.Message;
            Source = baseException.Source;
            Detail = e.ToString();
            Time = DateTime.Now;
            HostName = Environment.MachineName;
            StatusCode = (e as HttpException)?.GetHttpCode() ?? 0;
            if (context != null)
            {
                try
                {
                    Url = context.Request.Url.ToString();
                    HttpMethod = context.Request.HttpMethod;
                    User = context.User?.Identity?.Name;
                }
                catch (HttpException)
                {
                    // No request in this context (e.g. during application start).
                }
            }
        }

        public Exception Exception { get; }

        public string Type { get; set; }

        public string Message { get; set; }

        public string Source { get; set; }

        public string Detail { get; set; }

        public DateTime Time { get; set; }

        public string HostName { get; set; }

        public string User { get; set; }

        public int StatusCode { get; set; }

        public string Url { get; set; }

        public string HttpMethod { get; set; }
    }

    public abstract class ErrorLog
    {
        private static readonly ErrorLog Default = new FileErrorLog("errors.log");

        public static ErrorLog GetDefault(HttpContext context) => Default;

        // Logs the error and returns its id.
        public abstract string Log(Error error);
    }

    // Appends each error to a text file under the site's App_Data.
    public class FileErrorLog : ErrorLog
    {
        private readonly string _fileName;

        public FileErrorLog(string fileName)
        {
            _fileName = fileName;
        }

        public override string Log(Error error)
        {
            var id = Guid.NewGuid().ToString();
            var text = new StringBuilder()
                .AppendFormat("=== {0:yyyy-MM-dd HH:mm:ss.fff} {1}", error.Time, id).AppendLine()
                .AppendFormat("Type: {0}", error.Type).AppendLine()
                .AppendFormat("Message: {0}", error.Message).AppendLine()
                .AppendFormat("Host: {0}  User: {1}  Status: {2}", error.HostName, error.User, error.StatusCode).AppendLine()
                .AppendFormat("Request: {0} {1}", error.HttpMethod, error.Url).AppendLine()
                .AppendLine(error.Detail)
                .AppendLine();
            Stubs.SiteFiles.Append(_fileName, text.ToString());
            return id;
        }
    }
}

namespace Elmah.Contrib.WebApi
{
    // Web API's exception logger: every unhandled exception of a Web API request goes to the Elmah error log.
    public class ElmahExceptionLogger : ExceptionLogger
    {
        public override void Log(ExceptionLoggerContext context)
        {
            object value = null;
            context.Request?.Properties.TryGetValue("MS_HttpContext", out value);
            var httpContext = value as HttpContextBase ??
                              (HttpContext.Current == null ? null : new HttpContextWrapper(HttpContext.Current));
            ErrorLog.GetDefault(HttpContext.Current).Log(new Error(context.Exception, httpContext));
        }
    }
}
