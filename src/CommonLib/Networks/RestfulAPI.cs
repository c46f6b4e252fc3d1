/*
 * Sends HTTP GET and POST requests and returns the response body as a string. The Legacy methods
 * use HttpWebRequest, and the rest use HttpClient. PostLegacy and PostAsyncLegacy turn a
 * WebException into a WebErrException carrying the server's error body, read through
 * GetErrorResponseString. Post instead wraps a failed status in a WebException whose message is
 * the response body. The static Post reuses one shared client, while both PostAsync methods create
 * and dispose a client on each call. JSON payloads and form fields are encoded as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CommonLib.Networks {
    /// <summary>
    ///     Restful API 요청 관련 도구 모음
    /// </summary>
    public class RestfulAPI {
        /// <summary>
        /// This is shared by every Post call across threads. Headers go on each request message,
        /// not on the client, so calls don't see each other's headers.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();

        /// <summary>
        ///     GET 요청
        ///     <br />
        ///     ※ jsonstring = response.Content.ReadAsStringAsync().Result;
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static async Task<string> GetLegacyAsync(string url) {
            // Task.Run moves the blocking WebRequest call onto a thread-pool thread so the caller
            // can await it. A non-success status surfaces as a plain WebException, not a
            // WebErrException.
            return await Task.Run<string>(() => {
                // Get 값 가져오기
                var httpRequest = WebRequest.Create(url);
                //웹 정보 요청 방식 : GET
                httpRequest.Method = "GET";

                using (var reader = new StreamReader(httpRequest.GetResponse().GetResponseStream())) return reader.ReadToEnd();
            });
        }

        /// <summary>
        ///     POST 요청
        /// </summary>
        /// <param name="url">URl</param>
        /// <param name="json">JSON 데이터</param>
        /// <param name="headers">Header Data</param>
        /// <param name="cancellationToken"></param>
        public static async Task<string> Post(string url, string json, IDictionary<string, string> headers,
            CancellationToken cancellationToken = default) {
            // TryAddWithoutValidation returns false, without throwing, for a header it cannot put
            // on the request, such as Content-Type. The JSON content type comes from StringContent
            // instead.
            using (var request = new HttpRequestMessage(HttpMethod.Post, url)) {
                // 요청본문 추가
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                // 헤더 추가
                if (headers != null)
                    foreach (var header in headers)
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);

                // 비동기 요청 보내기
                var response = await _httpClient.SendAsync(request, cancellationToken);

                // 응답 읽기
                var responseString = await response.Content.ReadAsStringAsync();

                // The body is read before the status check, so on failure it becomes the message
                // of the WebException that callers already catch. A cancelled token surfaces from
                // SendAsync as an OperationCanceledException instead.
                try {
                    // 응답 확인 
                    response.EnsureSuccessStatusCode();

                    // 요청 성공
                    return responseString;
                } catch (HttpRequestException ex) {
                    // WebException 예외로 발생시키기(기존 인터페이스 유지)
                    throw new WebException(responseString, ex);
                }
            }
        }

        /// <summary>
        ///     POST 요청 (레거시)
        /// </summary>
        /// <param name="url">URl</param>
        /// <param name="json">JSON 데이터</param>
        /// <param name="headers">Header Data</param>
        /// <param name="cancellationToken"></param>
        public static async Task<string> PostLegacy(string url, string json, IDictionary<string, string> headers, 
            CancellationToken cancellationToken = default) {
            // Passing the token to Task.Run cancels the task before it starts if the token is
            // already cancelled. Once running, cancellation is seen only at the
            // ThrowIfCancellationRequested checks, not inside the blocking network calls.
            return await Task.Run<string>(() => {
                try {
                    cancellationToken.ThrowIfCancellationRequested();

                    var byteArray = Encoding.UTF8.GetBytes(json);

                    var httpRequest = (HttpWebRequest) WebRequest.Create(url);
                    httpRequest.Method = "POST";
                    httpRequest.ContentType = "application/json";
                    // ContentLength must be the UTF-8 byte count, not json.Length. For example,
                    // one Hangul character counts as 3 bytes.
                    httpRequest.ContentLength = byteArray.Length;

                    // Headers.Add throws for restricted headers such as Content-Type or
                    // Content-Length, which are set through the properties above.
                    if (headers != null)
                        foreach (var header in headers)
                            httpRequest.Headers.Add(header.Key, header.Value);

                    using (var stream = httpRequest.GetRequestStream()) {
                        // 데이터를 요청 스트림에 쓰기
                        cancellationToken.ThrowIfCancellationRequested();

                        stream.Write(byteArray, 0, byteArray.Length);
                    }

                    // 응답 스트림으로부터 데이터 읽어오기
                    cancellationToken.ThrowIfCancellationRequested();

                    // GetResponse throws a WebException for a non-success status, and the catch
                    // below converts it.
                    using (var httpResponse = (HttpWebResponse) httpRequest.GetResponse()) {
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream())) {
                            return streamReader.ReadToEnd();
                        }
                    }
                } catch (WebException ex) {
                    // Only the error body is kept, and it is empty when there was no HTTP reply,
                    // as with a timeout or a DNS failure.
                    throw new WebErrException(ex.GetErrorResponseString());
                }
            }, cancellationToken);
        }

        /// <summary>
        ///     FormData 로 POST 요청 (레거시)
        /// </summary>
        /// <param name="url">URl</param>
        /// <param name="headers">Header Data</param>
        /// <param name="formData">Form Data</param>
        public static async Task<string> PostAsyncLegacy(string url, IDictionary<string, string> headers, IDictionary<string, string> formData) {
            // Unlike PostLegacy, this takes no cancellation token and awaits the request's own
            // async methods instead of using Task.Run.
            try {
                // x=value&y=value 형태로 조합
                var formDataString = string.Join("&", formData.Select(kvp => WebUtility.UrlEncode(kvp.Key) + "=" + WebUtility.UrlEncode(kvp.Value)));

                // Each key and value is URL-encoded and joined as key=value pairs with &, so a
                // value of "x y" is sent as x+y. A null formData throws before any request is
                // made.
                var dataBytes = Encoding.UTF8.GetBytes(formDataString);

                var request = (HttpWebRequest) WebRequest.Create(url);

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";

                if (headers != null)
                    foreach (var header in headers)
                        request.Headers.Add(header.Key, header.Value);

                // POST 데이터를 요청 스트림에 쓰기
                using (var requestStream = await request.GetRequestStreamAsync()) {
                    await requestStream.WriteAsync(dataBytes, 0, dataBytes.Length);
                }

                // POST 요청 실행
                using (var response = (HttpWebResponse) await request.GetResponseAsync())
                using (var reader = new StreamReader(response.GetResponseStream())) {
                    return await reader.ReadToEndAsync();
                }
            } catch (WebException ex) {
                // This is the same conversion as in PostLegacy: only the server's error body
                // survives, as the message.
                throw new WebErrException(ex.GetErrorResponseString());
            }
        }

        // POST 요청
        public async Task PostAsync(string url, string json) {
            // This is an instance method, unlike the others. It prints the body to the console and
            // returns nothing, and a failed status escapes as an unwrapped HttpRequestException.
            using (var httpClient = new HttpClient()) {
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // 비동기 POST 요청 보내기
                var response = await httpClient.PostAsync(url, content);

                // 응답 확인
                response.EnsureSuccessStatusCode();

                // 응답 내용 출력
                Console.WriteLine(await response.Content.ReadAsStringAsync());
            }
        }


        // POST 요청
        public static async Task<string> PostAsync(string url, string json, IDictionary<string, string> headers) {
            // Unlike Post, this needs non-null headers. It also uses the validating Add, which
            // throws for content headers or malformed values.
            using (var httpClient = new HttpClient()) {
                // 데이터를 요청 스트림에 쓰기
                using (var request = new HttpRequestMessage(HttpMethod.Post, url)) {
                    request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                    // 헤더 추가
                    foreach (var header in headers) request.Headers.Add(header.Key, header.Value);

                    // 비동기 POST 요청 보내기
                    var response = await httpClient.SendAsync(request);

                    // On failure EnsureSuccessStatusCode throws without the body, and the finally
                    // block disposes the response on both paths.
                    try {
                        // 응답 확인
                        response.EnsureSuccessStatusCode();

                        // 정상 응답 내용 반환
                        return await response.Content.ReadAsStringAsync();
                    } finally {
                        response.Dispose();
                    }
                }
            }
        }
    }

    /// <summary>
    ///     Web API 예외 처리
    /// </summary>
    public class WebErrException : WebException {
        /// <summary>
        /// Because this derives from WebException, existing WebException handlers also catch it.
        /// Its message is the server's error body.
        /// </summary>
        public WebErrException(string message) : base(message) { }
    }
}
