// Stand-in for the maker's CommonLibrary.Network channel (not in the first commit): the sfp://
// transport is handed to Mono's own remoting TCP channel; the virtual channels and their
// parameters keep the values the client sets for its threads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters;

namespace CommonLibrary.Network
{
	public enum Parameter
	{
		LifeTimeout,
		InactivityTimeout,
		PollTime,
		Compression,
		Accessibility,
		RequestTimeout,
		PublicKeyValue
	}

	public interface IParameterProvider
	{
		object this[Parameter parameter] { get; set; }
	}

	public class VirtualChannel : IParameterProvider
	{
		private Dictionary<Parameter, object> m_Values = new Dictionary<Parameter, object>();

		public IParameterProvider IParameterProvider { get { return this; } }

		public object this[Parameter parameter]
		{
			get { object value; m_Values.TryGetValue(parameter, out value); return value; }
			set { m_Values[parameter] = value; }
		}
	}

	public class TcpChannel : IChannelSender, IChannelReceiver
	{
		private System.Runtime.Remoting.Channels.Tcp.TcpChannel m_Channel;
		private Dictionary<int, VirtualChannel> m_VirtualChannels = new Dictionary<int, VirtualChannel>();
		[ThreadStatic]
		private static int m_ThreadChannel;

		/// <summary>
		/// Without a port the channel listens on a free loopback port, for the server's callbacks.
		/// </summary>
		public TcpChannel(IDictionary properties, IClientChannelSinkProvider clientSinkProvider, IServerChannelSinkProvider serverSinkProvider)
		{
			if (!properties.Contains("port"))
			{
				properties["port"] = 0;
				properties["rejectRemoteRequests"] = true;
			}
			if (serverSinkProvider == null)
				serverSinkProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
			m_Channel = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(properties, clientSinkProvider, serverSinkProvider);
		}

		public void CreateThreadVirtualChannel(int number)
		{
			lock (m_VirtualChannels)
				m_VirtualChannels[number] = new VirtualChannel();
			m_ThreadChannel = number;
		}

		public VirtualChannel GetOrCreateCurrentVirtualChannel()
		{
			lock (m_VirtualChannels)
			{
				VirtualChannel channel;
				if (!m_VirtualChannels.TryGetValue(m_ThreadChannel, out channel))
					m_VirtualChannels[m_ThreadChannel] = channel = new VirtualChannel();
				return channel;
			}
		}

		public void SetThreadVirtualChannel(int number)
		{
			m_ThreadChannel = number;
		}

		public void ResetThreadVirtualChannel()
		{
			m_ThreadChannel = 0;
		}

		public void DestroyVirtualChannel(int number)
		{
			lock (m_VirtualChannels)
				m_VirtualChannels.Remove(number);
		}

		internal static string ToTcp(string url)
		{
			return url != null && url.StartsWith("sfp://") ? "tcp://" + url.Substring(6) : url;
		}

		public string ChannelName { get { return m_Channel.ChannelName; } }

		public int ChannelPriority { get { return m_Channel.ChannelPriority; } }

		public string Parse(string url, out string objectURI)
		{
			return m_Channel.Parse(ToTcp(url), out objectURI);
		}

		public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI)
		{
			IMessageSink sink = m_Channel.CreateMessageSink(ToTcp(url), remoteChannelData, out objectURI);
			return sink == null ? null : new SfpMessageSink(sink);
		}

		public object ChannelData { get { return m_Channel.ChannelData; } }

		public string[] GetUrlsForUri(string objectURI)
		{
			return m_Channel.GetUrlsForUri(objectURI);
		}

		public void StartListening(object data)
		{
			m_Channel.StartListening(data);
		}

		public void StopListening(object data)
		{
			m_Channel.StopListening(data);
		}
	}

	/// <summary>
	/// Each call carries its target URL, which Mono's channel reads only in the tcp:// form.
	/// </summary>
	internal class SfpMessageSink : IMessageSink
	{
		private IMessageSink m_Next;

		public SfpMessageSink(IMessageSink next) { m_Next = next; }

		public IMessageSink NextSink { get { return m_Next; } }

		public IMessage SyncProcessMessage(IMessage msg)
		{
			return m_Next.SyncProcessMessage(ToTcp(msg));
		}

		public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
		{
			return m_Next.AsyncProcessMessage(ToTcp(msg), replySink);
		}

		private static IMessage ToTcp(IMessage msg)
		{
			msg.Properties["__Uri"] = TcpChannel.ToTcp((string)msg.Properties["__Uri"]);
			return msg;
		}
	}
}
