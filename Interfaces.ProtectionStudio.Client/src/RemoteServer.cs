/*
 * Runs one RemotedServiceClient job at a time on a background thread while keeping a Windows Forms
 * UI responsive. Execute starts the worker, pumps messages once a second until the worker signals
 * completion, then returns the job's result or rethrows the exception the worker captured. The
 * worker opens a SecureNetworkChannel with the ServerInfo credentials, initializes and connects
 * the client, runs ExecuteJob and disconnects in a finally block.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Interfaces.Common;

namespace Interfaces.ProtectionStudio.Client
{
    public class RemoteServer
    {
        #region Private declarations
        private ServerInfo m_ServerInfo;
        private object m_Result;
        private Exception m_Exception;
        private Thread m_WorkerThread;
        private RemotedServiceClient m_RemoteClient;
        private object _threadLock = new object();
        private ManualResetEvent m_ThreadComplete = new ManualResetEvent(false);
        #endregion // Private declarations

        #region Public members
        public RemoteServer(ServerInfo si)
        {
            m_ServerInfo = si;
        }

        public object Execute(RemotedServiceClient client)
        {
            lock (_threadLock)
            {
                // A second call while a job runs, including one made from an event handler during
                // the DoEvents pumping below, throws instead of starting another worker.
                if (m_WorkerThread != null) throw new ApplicationException("Execution already in progress");
                m_Exception = null;
                m_RemoteClient = client;
                m_WorkerThread = new Thread(new ThreadStart(WorkerThreadProc));
                m_WorkerThread.IsBackground = true;
                m_WorkerThread.Name = "RemoteServer worker thread";
                m_WorkerThread.Start();
            }
            // DoEvents lets the UI handle messages while this thread waits; the worker sets
            // m_ThreadComplete in its finally block, so the wait ends whether the job succeeds or
            // fails.
            while (!m_ThreadComplete.WaitOne(TimeSpan.FromSeconds(1), false))
                Application.DoEvents();
            lock (_threadLock)
            {
                m_WorkerThread = null;
                // The event is reset and the thread cleared so that the next Execute starts fresh.
                m_ThreadComplete.Reset();
                if (m_Exception != null) throw m_Exception;
                object result = m_Result;
                m_Result = null;
                return result;
            }
        }

        public void Abort()
        {
            m_WorkerThread.Abort();
        }
        #endregion // Public members

        #region Private methods
        private void WorkerThreadProc()
        {
            SecureNetworkChannel channel = null;
            try
            {
                channel = new SecureNetworkChannel(m_ServerInfo.Login, m_ServerInfo.Password,
                    m_ServerInfo.Host, m_ServerInfo.Port);
                channel.Connect();
                // The ko-KR culture is swapped for en-US before it reaches the client; every other
                // culture is passed as is.
                System.Globalization.CultureInfo cultInfo = m_ServerInfo.CultureInfo.Name != "ko-KR" ?
                    m_ServerInfo.CultureInfo : new System.Globalization.CultureInfo("en-US");
                m_RemoteClient.Initialize(channel, m_ServerInfo.ClientType, m_ServerInfo.ClientVersion, cultInfo);
                m_RemoteClient.Connect();
                m_Result = m_RemoteClient.ExecuteJob();
            }
            catch (ThreadAbortException tae)
            {
                m_Exception = tae;
            }
            catch (PackedClientException pce)
            {
                // Server exceptions arrive packed with a type name; names containing
                // .BusinessRuleException or .ServerStateException are rebuilt as those local
                // types, and anything else is rethrown as the packed exception.
                if (pce.Type.IndexOf(".BusinessRuleException") != -1)
                    m_Exception = new BusinessRuleException(pce.StringId, pce.Message, pce.ErrorParameters);
                else if (pce.Type.IndexOf(".ServerStateException") != -1)
                    m_Exception = new ServerStateException(pce);
                else
                    m_Exception = pce;
            }
            catch (Exception ex)
            {
                m_Exception = ex;
            }
            finally
            {
                m_RemoteClient = null;
                if (channel != null)
                    channel.Disconnect();
                m_ThreadComplete.Set();
            }
        }
        #endregion // Private methods
    }
}
