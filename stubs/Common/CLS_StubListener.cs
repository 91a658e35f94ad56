// The listening loop that the stand-ins answering over HTTP on 127.0.0.1 share (linked into each of
// their projects): it hands each request to the stand-in's answer, and an error of that answer to
// its error handler, until it is disposed.
using System;
using System.Net;
using System.Threading;

namespace Stubs.Common
{
    internal sealed class CLS_StubListener : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Action<HttpListenerContext> m_Answer;
        private readonly Action<HttpListenerContext, Exception> m_Failed;

        public CLS_StubListener(int Port, Action<HttpListenerContext> Answer, Action<HttpListenerContext, Exception> Failed)
        {
            m_Answer = Answer;
            m_Failed = Failed;
            m_Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    m_Answer(context);
                }
                catch (Exception ex)
                {
                    m_Failed(context, ex);
                }
            }
        }

        public void Dispose()
        {
            if (m_Listener.IsListening)
            {
                m_Listener.Stop();
            }
            m_Listener.Close();
        }
    }
}
