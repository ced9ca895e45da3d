// Stands in for the Proyecto26 RestClient asset and the RSG promise library it returns, with only
// what TimeManager uses: RestClient.Get(url).Then(response => ...).Catch(err => ...).
// The GET runs on a background task (through the proxy named by http_proxy, read at each call);
// the result is handed back on the game's thread with UnityEngine.Engine.Post.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Proyecto26
{
    public class ResponseHelper
    {
        public string Text;
    }

    public static class RestClient
    {
        public static RSG.IPromise<ResponseHelper> Get(string url)
        {
            var promise = new RSG.Promise<ResponseHelper>();
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            Task.Run(async () =>
            {
                ResponseHelper result = null;
                Exception error = null;
                try
                {
                    var handler = new HttpClientHandler();
                    if (string.IsNullOrEmpty(proxy)) handler.UseProxy = false;
                    else { handler.Proxy = new WebProxy(proxy); handler.UseProxy = true; }
                    using (var client = new HttpClient(handler))
                    using (var response = await client.GetAsync(url))
                    {
                        string text = await response.Content.ReadAsStringAsync();
                        // A failed status here rejects with a plain Exception carrying only the
                        // code and URL, while RestClient rejects with a RequestException that
                        // holds the status code and response.
                        if (response.IsSuccessStatusCode) result = new ResponseHelper { Text = text };
                        else error = new Exception("HTTP " + (int)response.StatusCode + " from " + url);
                    }
                }
                catch (Exception e) { error = e; }
                UnityEngine.Engine.Post(() => { if (error != null) promise.Reject(error); else promise.Resolve(result); });
            });
            return promise;
        }
    }
}

namespace RSG
{
    public interface IPromise
    {
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
    }

    // Settled on the game's thread; callbacks attached after that run at once.
    public class Promise<T> : IPromise<T>, IPromise
    {
        private bool settled;
        private T value;
        private Exception error;
        private readonly List<Action> waiting = new List<Action>();

        public void Resolve(T v) { Settle(v, null); }
        public void Reject(Exception e) { Settle(default(T), e); }

        private void Settle(T v, Exception e)
        {
            // A second Resolve or Reject is silently ignored here, while the RSG promise throws
            // when it is settled twice.
            if (settled) return;
            settled = true; value = v; error = e;
            foreach (Action a in waiting) a();
            waiting.Clear();
        }

        private void OnSettled(Action a)
        {
            if (settled) a(); else waiting.Add(a);
        }

        public IPromise Then(Action<T> onResolved)
        {
            var next = new Promise<object>();
            OnSettled(() =>
            {
                if (error != null) { next.Reject(error); return; }
                try { onResolved(value); next.Resolve(null); }
                catch (Exception e) { next.Reject(e); }
            });
            return next;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var next = new Promise<object>();
            OnSettled(() =>
            {
                if (error == null) { next.Resolve(null); return; }
                try { onRejected(error); next.Resolve(null); }
                catch (Exception e) { next.Reject(e); }
            });
            return next;
        }
    }
}
