/*
 * Calls the Fanfou API over HTTP with Basic authentication and reports results through events. A
 * subclass calls Get or Post with a path and alternating name/value pairs, and both hand a request
 * to Send. Send raises OnTaskStarted, awaits the shared client, parses the body into T, and raises
 * OnTaskComplated or OnException. Every event is sent through the dispatcher, so handlers run on
 * the UI thread even though the awaits resume elsewhere.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Windows;
using System.Xml.Serialization;

namespace RalviZa.Task
{
    public abstract class BaseTask
    {
        /// <summary>
        /// 饭否API的地址
        /// </summary>
        public static String ApiUrl = "https://api.fanfou.com/";

        /// <summary>
        /// One client is shared by every task; ApiUrl is read as each request is built, so changing
        /// it affects only later calls.
        /// </summary>
        protected static readonly HttpClient Client = new HttpClient();
    }

    /// <summary>
    /// 以HTTP Basic认证异步调用饭否API，把回应读成T，事件经Dispatcher发出
    /// </summary>
    public abstract class BaseTask<T> : BaseTask
    {
        public event EventHandler OnTaskStarted;

        public event TaskEventHandler<T> OnTaskComplated;

        public event TaskExceptionEventHandler OnException;

        /// <summary>
        /// GET请求，parameters为名称和值交替，值为null的参数不发送
        /// </summary>
        protected void Get(String account, String password, String path, params String[] parameters)
        {
            // Pairs with a null value are skipped, e.g. ("id", "a b", "max_id", null) gives
            // path?id=a%20b, and no pairs give the bare path; names are appended unescaped, and an
            // odd-length array throws when the missing value is read.
            StringBuilder url = new StringBuilder(ApiUrl + path);
            String separator = "?";
            for (Int32 i = 0; i < parameters.Length; i += 2)
            {
                if (parameters[i + 1] != null)
                {
                    url.Append(separator).Append(parameters[i]).Append("=").Append(Uri.EscapeDataString(parameters[i + 1]));
                    separator = "&";
                }
            }
            Send(account, password, new HttpRequestMessage(HttpMethod.Get, url.ToString()));
        }

        /// <summary>
        /// POST表单，parameters为名称和值交替，值为null的参数不发送
        /// </summary>
        protected void Post(String account, String password, String path, params String[] parameters)
        {
            // Nulls are skipped the same way as in Get, and FormUrlEncodedContent escapes both
            // names and values.
            List<KeyValuePair<String, String>> form = new List<KeyValuePair<String, String>>();
            for (Int32 i = 0; i < parameters.Length; i += 2)
            {
                if (parameters[i + 1] != null)
                {
                    form.Add(new KeyValuePair<String, String>(parameters[i], parameters[i + 1]));
                }
            }
            Post(account, password, path, new FormUrlEncodedContent(form));
        }

        protected void Post(String account, String password, String path, HttpContent form)
        {
            Send(account, password, new HttpRequestMessage(HttpMethod.Post, ApiUrl + path) { Content = form });
        }

        private async void Send(String account, String password, HttpRequestMessage request)
        {
            // The header is account:password in UTF-8, base64-encoded, and is set on every
            // request.
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(account + ":" + password)));
            // Started is queued before the request goes out, so it reaches handlers ahead of any
            // completion or error event.
            Raise(() => OnTaskStarted?.Invoke(this, EventArgs.Empty));
            HttpResponseMessage response;
            try
            {
                // ConfigureAwait(false) lets the rest of the method run on any thread, which is
                // why each event below goes through Raise.
                response = await Client.SendAsync(request).ConfigureAwait(false);
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                // Network failures and timeouts surface as these exceptions and produce an error
                // event with no response.
                Raise(() => OnException?.Invoke(this, new TaskExceptionEventArgs(null)));
                return;
            }
            if (!response.IsSuccessStatusCode)
            {
                // The response is passed on undisposed, so a handler can read its status code.
                Raise(() => OnException?.Invoke(this, new TaskExceptionEventArgs(response)));
                return;
            }
            T result;
            try
            {
                result = Parse(await response.Content.ReadAsStreamAsync().ConfigureAwait(false));
            }
            catch (Exception)
            {
                Raise(() => OnException?.Invoke(this, new TaskExceptionEventArgs(null)));
                return;
            }
            finally
            {
                response.Dispose();
            }
            // The credentials are passed along with the result, exactly as they were given to the
            // task.
            Raise(() => OnTaskComplated?.Invoke(this, new TaskEventArgs<T>(result, account, password)));
        }

        protected virtual T Parse(Stream stream)
        {
            // When T is Object the body is not read and the result is null; any other T is
            // deserialized with that type's own XML root mapping.
            return typeof(T) == typeof(Object) ? default(T) : (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        private static void Raise(Action action)
        {
            // BeginInvoke queues the action and returns at once, so the handler runs later on the
            // dispatcher thread.
            Deployment.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
