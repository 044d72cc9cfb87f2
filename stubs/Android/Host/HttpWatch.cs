// Part of the Android stand-in (the device's network): the main loop counts each HTTP request in
// flight as open work, so Pump waits for requests started off the main thread (Task.Run/StartNew).
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Android.Host
{
    internal sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private const string Request = "System.Net.Http.HttpRequestOut";

        private readonly MainLoop loop;

        private HttpWatch(MainLoop loop)
        {
            this.loop = loop;
        }

        public static void Start(MainLoop loop)
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch(loop));
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
            {
                listener.Subscribe(this, name => name.StartsWith(Request, StringComparison.Ordinal));
            }
        }

        public void OnNext(KeyValuePair<string, object> value)
        {
            if (value.Key == Request + ".Start")
            {
                loop.OperationStarted();
            }
            else if (value.Key == Request + ".Stop")
            {
                loop.OperationCompleted();
            }
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }
}
