// Part of the TalveVia server stand-in: prints the credential headers of every request.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace TalveViaServer
{
    public sealed class HeaderLoggingSinkProvider : IServerChannelSinkProvider
    {
        public IServerChannelSinkProvider Next { get; set; }

        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            return new HeaderLoggingSink(this.Next.CreateSink(channel));
        }

        public void GetChannelData(IChannelDataStore channelData)
        {
        }
    }

    public sealed class HeaderLoggingSink : BaseChannelSinkWithProperties, IServerChannelSink
    {
        private readonly IServerChannelSink m_next;

        public HeaderLoggingSink(IServerChannelSink next)
        {
            m_next = next;
        }

        public IServerChannelSink NextChannelSink
        {
            get { return m_next; }
        }

        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg,
            ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg,
            out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            Console.WriteLine("Request headers: AccountID={0} UserName={1} Pswd={2} FacilityID={3}",
                requestHeaders["AccountID"], requestHeaders["UserName"], requestHeaders["Pswd"], requestHeaders["FacilityID"]);
            return m_next.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream,
                out responseMsg, out responseHeaders, out responseStream);
        }

        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state,
            IMessage msg, ITransportHeaders headers, Stream stream)
        {
            throw new NotSupportedException();
        }

        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state,
            IMessage msg, ITransportHeaders headers)
        {
            return null;
        }
    }
}
