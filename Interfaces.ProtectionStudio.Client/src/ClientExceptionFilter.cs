/*
 * Routes exceptions from synchronous remoting calls through one wrapper type. Putting the
 * attribute on a class makes the runtime build a new context for every instance, and that context
 * holds a property contributing a sink. The sink passes each call on, then turns any exception in
 * the reply into a thrown PackedClientException. Asynchronous calls go through without filtering.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Contexts;
using Interfaces.Common;

namespace Interfaces.ProtectionStudio.Client
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ClientExceptionFilterAttribute : ContextAttribute
    {
        public ClientExceptionFilterAttribute()
            : base("ClientExceptionFilterAttribute")
        {
        }

        public override void GetPropertiesForNewContext(IConstructionCallMessage ctor)
        {
            ctor.ContextProperties.Add(new ClientExceptionFilterContextProperty());
        }

        /// <summary>
        /// Returning false means no existing context is ever accepted, so every construction gets a
        /// fresh context and GetPropertiesForNewContext runs each time.
        /// </summary>
        public override bool IsContextOK(Context ctx, IConstructionCallMessage ctorMsg)
        {
            return false;
        }
    }

    public class ClientExceptionFilterContextProperty : IContextProperty, IContributeServerContextSink
    {
        public IMessageSink GetClientContextSink(IMessageSink nextSink)
        {
            return new ClientExceptionFilterSink(nextSink);
        }

        /// <summary>
        /// Wraps the server context chain so that each call made into the attributed object passes
        /// through the filter.
        /// </summary>
        public IMessageSink GetServerContextSink(IMessageSink nextSink)
        {
            return new ClientExceptionFilterSink(nextSink);
        }

        public string Name
        {
            get
            {
                return "ClientExceptionFilter";
            }
        }

        /// <summary>
        /// Accepts the new context only if it carries a property under this name that is of this
        /// type.
        /// </summary>
        public bool IsNewContextOK(Context ctx)
        {
            ClientExceptionFilterContextProperty p = ctx.GetProperty("ClientExceptionFilter") as ClientExceptionFilterContextProperty;

            if (p == null)
                return false;
            return true;
        }

        public void Freeze(System.Runtime.Remoting.Contexts.Context ctx)
        { }
    }

    public class ClientExceptionFilterSink : IMessageSink
    {
        private IMessageSink m_NextSink;

        public ClientExceptionFilterSink(IMessageSink nextSink)
        {
            m_NextSink = nextSink;
        }

        public IMessageSink NextSink
        {
            get
            {
                return m_NextSink;
            }
        }

        /// <summary>
        /// The reply is checked only after the rest of the chain has finished. Any exception it
        /// carries is thrown from here instead of being returned inside the message.
        /// </summary>
        public IMessage SyncProcessMessage(IMessage msg)
        {
            IMethodReturnMessage msgReturn = (IMethodReturnMessage)m_NextSink.SyncProcessMessage(msg);
            FilterExceptions(msgReturn);
            return msgReturn;
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            return m_NextSink.AsyncProcessMessage(msg, replySink);
        }

        /// <summary>
        /// An InternalException uses the typed constructor, so the wrapper is built from it as an
        /// InternalException. Any other exception uses the general Exception overload.
        /// </summary>
        private void FilterExceptions(IMethodReturnMessage msg)
        {
            if (msg.Exception != null)
            {
                if (msg.Exception is InternalException)
                    throw new PackedClientException(msg.Exception as InternalException);
                else
                    throw new PackedClientException(msg.Exception);
            }
        }
    }
}
