/*
 * Tests the RestfulAPI calls against an in-process HttpListener that echoes back each request. The
 * constructor picks a free port, starts the listener on it and runs Serve in the background, and
 * Dispose closes the listener to end the loop. Successful calls are checked by the echo they
 * return. Failing calls are checked by the exception message, which must carry the 400 response
 * body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CommonLib.Networks;
using Xunit;

namespace CommonLib.Tests {
    /// <summary>
    ///     127.0.0.1 의 빈 포트에 HttpListener 를 띄우고, 받은 요청을 "메서드|Content-Type|X-Token|본문" 으로 돌려줍니다.
    ///     경로가 /fail 이면 400 과 "bad input" 을 돌려줍니다.
    /// </summary>
    public class RestfulApiTests : IDisposable {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _url;
        /// <summary>
        /// Keeps the latest echo so a call whose return value is not inspected can still be
        /// verified.
        /// </summary>
        private string _lastRequest;

        public RestfulApiTests() {
            // Binding to port 0 lets the system choose an unused port, and the probe is stopped so
            // the HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(_url);
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve() {
            while (_listener.IsListening) {
                var context = await _listener.GetContextAsync();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
                _lastRequest = $"{context.Request.HttpMethod}|{context.Request.ContentType}|{context.Request.Headers["X-Token"]}|{body}";

                var failed = context.Request.Url.AbsolutePath == "/fail";
                var answer = Encoding.UTF8.GetBytes(failed ? "bad input" : _lastRequest);
                context.Response.StatusCode = failed ? 400 : 200;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose() {
            _listener.Close();
        }

        private static readonly Dictionary<string, string> Headers = new Dictionary<string, string> { ["X-Token"] = "t1" };

        [Fact]
        public async Task EachCallReachesTheServerAndReturnsItsAnswer() {
            // A GET carries no content type, token or body, so only the method appears before
            // three empty fields.
            Assert.Equal("GET|||", await RestfulAPI.GetLegacyAsync(_url));
            Assert.Equal("POST|application/json; charset=utf-8|t1|{\"a\":1}", await RestfulAPI.Post(_url, "{\"a\":1}", Headers));
            Assert.Equal("POST|application/json|t1|{\"b\":2}", await RestfulAPI.PostLegacy(_url, "{\"b\":2}", Headers));
            // The form body is URL-encoded: & becomes %26, = becomes %3D, a space becomes +, +
            // becomes %2B, and the Hangul character becomes its UTF-8 bytes, %ED%95%9C.
            Assert.Equal("POST|application/x-www-form-urlencoded|t1|x=1&q=a%26b%3Dc+d%2B%ED%95%9C", await RestfulAPI.PostAsyncLegacy(_url, Headers,
                new Dictionary<string, string> { ["x"] = "1", ["q"] = "a&b=c d+한" }));
            Assert.Equal("POST|application/json; charset=utf-8|t1|{\"c\":3}", await RestfulAPI.PostAsync(_url, "{\"c\":3}", Headers));

            // The instance PostAsync sends no headers, so the token field is empty, and the result
            // is checked through _lastRequest.
            await new RestfulAPI().PostAsync(_url, "{\"d\":4}");
            Assert.Equal("POST|application/json; charset=utf-8||{\"d\":4}", _lastRequest);
        }

        [Fact]
        public async Task ErrorAnswersThrowWithTheirBody() {
            var url = _url + "fail";
            // Post is expected to throw WebException while the legacy calls throw WebErrException,
            // each carrying the response body as its message.
            Assert.Equal("bad input", (await Assert.ThrowsAsync<WebException>(() => RestfulAPI.Post(url, "{}", Headers))).Message);
            Assert.Equal("bad input", (await Assert.ThrowsAsync<WebErrException>(() => RestfulAPI.PostLegacy(url, "{}", null))).Message);
            Assert.Equal("bad input", (await Assert.ThrowsAsync<WebErrException>(() => RestfulAPI.PostAsyncLegacy(url, null,
                new Dictionary<string, string> { ["x"] = "1" }))).Message);
        }
    }
}
