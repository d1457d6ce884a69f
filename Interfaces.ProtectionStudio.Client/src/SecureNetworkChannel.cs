/*
 * Manages one login's connection to a remote service factory over a process-wide TcpChannel. Every
 * instance shares the static channel but gets its own virtual channel number. Connect binds that
 * virtual channel to the calling thread, sets its parameters and obtains the factory proxy.
 * Services registered through RegisterServiceClient are disconnected in parallel by Disconnect,
 * each on a pool thread bound to the same virtual channel, before the virtual channel is
 * destroyed.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.Threading;
using CommonLibrary.Network;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;
using System.Collections;

namespace Interfaces.ProtectionStudio.Client
{
    public class SecureNetworkChannel
    {
        private string m_Password;
        private string m_Login;
        private int m_Port;
        private string m_Host;

        private bool m_Connected = false;
        private static bool m_Initialized = false;
        private static object _initializeLock = new object();
        private static TcpChannel m_Channel;
        private static int m_ChannelCount = 0;
        private int m_ChannelNumber;
        private IRemotedServiceFactory m_Factory;
        private List<RemotedServiceClient> m_CreatedServices = new List<RemotedServiceClient>();
        private ManualResetEvent[] m_DisconnectEvents;

        public SecureNetworkChannel(string login, string password, string host, int port)
        {
            m_Host = host;
            m_Login = login;
            m_Password = password;
            m_Port = port;
            // Prepended only when missing, so Host always carries the sfp scheme used to build the
            // factory URI.
            if (!m_Host.StartsWith("sfp://"))
                m_Host = "sfp://" + m_Host;
            Initialize();
        }

        public string Login
        {
            get
            {
                return m_Login;
            }
        }

        public string Password
        {
            get
            {
                return m_Password;
            }
        }

        public int Port
        {
            get
            {
                return m_Port;
            }
        }

        public string Host
        {
            get
            {
                return m_Host;
            }
        }

        public IRemotedServiceFactory IServiceFactory
        {
            get
            {
                return m_Factory;
            }
        }

        public void Connect()
        {
            m_Connected = true;
            // The virtual channel is tied to the current thread, so later calls through the
            // factory should come from this thread or one set to the same channel number.
            m_Channel.CreateThreadVirtualChannel(m_ChannelNumber);
            SetupParameters(m_Channel.GetOrCreateCurrentVirtualChannel().IParameterProvider);

            // Create the server object
            string uri = string.Format("{0}:{1}/IServiceFactory.rem", m_Host, m_Port);
            // Activator.GetObject only creates a proxy and does not contact the server. Connection
            // problems surface on the first call through the factory.
            m_Factory = (IRemotedServiceFactory)Activator.GetObject(typeof(IRemotedServiceFactory), uri);
        }

        public void Disconnect()
        {
            // Does nothing if Connect was never called, so there is no virtual channel to destroy.
            if (!m_Connected)
                return;
            try
            {
                // Disconnecting all of the remoted services asynchronously
                m_DisconnectEvents = new ManualResetEvent[m_CreatedServices.Count];
                for (int i = 0; i < m_CreatedServices.Count; i++)
                {
                    m_DisconnectEvents[i] = new ManualResetEvent(false);
                    ThreadPool.QueueUserWorkItem(DisconnectClient, i);
                }

                if (m_DisconnectEvents.Length > 0)
                    WaitHandle.WaitAll(m_DisconnectEvents, 60000, false);
                m_Channel.DestroyVirtualChannel(m_ChannelNumber);
                m_CreatedServices.Clear();
                m_Factory = null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public void RegisterServiceClient(RemotedServiceClient client)
        {
            m_CreatedServices.Add(client);
        }

        private void Initialize()
        {
            lock (_initializeLock)
            {
                // Numbers start at 1 and are never reused. The first instance creates the shared
                // channel, registers it, and sets an 8-hour lease time for the whole process.
                m_ChannelNumber = m_ChannelCount += 1;
                if (!m_Initialized)
                {
                    m_Channel = new TcpChannel(new Hashtable(), null, null);
                    System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(m_Channel, false);
                    LifetimeServices.LeaseTime = TimeSpan.FromHours(8);
                    m_Initialized = true;
                }
            }
        }

        /// <summary>
        /// Sets the connection's timeouts, poll interval, compression level and key value on the
        /// provider for the current virtual channel.
        /// </summary>
        private void SetupParameters(IParameterProvider prov)
        {
            prov[Parameter.LifeTimeout] = TimeSpan.FromHours(8);
            prov[Parameter.InactivityTimeout] = TimeSpan.FromHours(8);
            prov[Parameter.PollTime] = TimeSpan.FromSeconds(2 * 60);
            prov[Parameter.Compression] = 2;
            prov[Parameter.Accessibility] = TimeSpan.FromMinutes(10);
            prov[Parameter.RequestTimeout] = TimeSpan.FromSeconds(15);
            prov[Parameter.PublicKeyValue] = "<RSAKeyValue><Modulus>xrR1Kzh/sEqtglZ2AKTU9y/OBN34TYlP2tYHLWP2EgNF+8oQRwqxZ9nmkgmx+hyq8rd5ndr9Xu7sKD1+jekT0FCDJYjUwZmbbyEPvvEe/921eVsA7T9QsP7dsJkX3/jDMs+4X34jsM3LTPO+qdSnTuIedpmrnd5TPIsOinmP1lM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        }

        void DisconnectClient(object index)
        {
            int i = (int)index;

            try
            {
                // A pool thread has no virtual channel of its own, so it joins this instance's
                // channel before the service's Disconnect call is sent.
                m_Channel.SetThreadVirtualChannel(m_ChannelNumber); // set the thread to virtual channel
                RemotedServiceClient service = m_CreatedServices[i];
                service.Disconnect();
                m_Channel.ResetThreadVirtualChannel(); // reset the thread (remove association)
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Signaled outside the try block, so a failed disconnect still releases WaitAll
            // instead of holding it for the full timeout.
            m_DisconnectEvents[i].Set();
        }
    }
}
