/*
 * Wraps a string as a Web API action result that answers with status 200 and that text as the
 * body.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace Http.PlainText {
    using Localization;
    
    internal class PlainTextResult : IHttpActionResult {
        private readonly string _text;

        public PlainTextResult(string text) {
            _text = text;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken) {
            var content = new StringContent(_text);
            // The media type is looked up by number in the string resource table rather than
            // written as a literal.
            content.Headers.ContentType = new MediaTypeHeaderValue(StringResources.GetString2(37152));
            // The response is built at once and handed back as an already completed task.
            return Task.FromResult(new HttpResponseMessage(System.Net.HttpStatusCode.OK) {
                Content = content
            });
        }
    }
}
