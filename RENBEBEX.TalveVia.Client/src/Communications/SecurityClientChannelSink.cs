namespace RENBEBEX.TalveVia.Client.Communications
{
	using System;
	using System.IO;
	using System.Runtime.Remoting.Channels;
	using System.Runtime.Remoting.Messaging;

	/// <summary>
	/// This class provides support for passing custom transport header information with every
	/// request that goes to the TalveVia server.  Headers include account, user, and facility
	/// informtation.
	/// </summary>
	public sealed class SecurityClientChannelSink : BaseChannelObjectWithProperties, IClientChannelSink
	{
		#region Members

		/// <summary>
		/// Field to hold the next client channel sink in the chain.
		/// </summary>
		private IClientChannelSink m_nextSink;
		/// <summary>
		/// Held for the life of the sink; every request reads the same values at the time it is
		/// sent.
		/// </summary>
		private TalveViaCredentials m_creds;

		#endregion

		/// <summary>
		/// Initialize the sink, as well as provide a reference to the next sink in the chain.
		/// </summary>
		/// <param name="nextSink">The next sink in the chain.</param>
		public SecurityClientChannelSink(IClientChannelSink nextSink, TalveViaCredentials creds)
		{
			m_nextSink = nextSink;
			m_creds = creds;
		}

		#region IClientChannelSink members (asynchronous processing is not supported)

		public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
		{
			// Only synchronous calls go through this sink; an asynchronous remote call fails here.
			throw new NotSupportedException();
		}

		public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
		{
			throw new NotSupportedException();
		}

		public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
		{
			// Null tells the channel that this sink supplies no stream of its own.
			return null;
		}

		#endregion

		#region IChannelSinkBase members (Should be called?: no, NextChannelSink: yes)

		public IClientChannelSink NextChannelSink
		{
			get
			{
				return m_nextSink;
			}
		}

		#endregion

		#region IClientChannelSink members (ProcessMessage: this one carries out the unique functionality of this sink)

		/// <summary>
		/// Implementation of this client-side channel sink's core functionality.
		/// </summary>
		/// <param name="msg">The message to process.</param>
		/// <param name="requestHeaders">The headers to attach to this message.</param>
		/// <param name="requestStream">The stream headed to the transport sink.</param>
		/// <param name="responseHeaders">The headers retrieved from the server response after sending the message.</param>
		/// <param name="responseStream">The stream coming back from the transport sink.</param>
		public void ProcessMessage(IMessage msg,
								   ITransportHeaders requestHeaders, Stream requestStream,
								   out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			// Place the custom header into the request context headers.
			requestHeaders["AccountID"] = m_creds.AccountID.ToString();
			// The user name and password travel as plain transport headers on every request, so
			// they are protected only as far as the transport is.
			requestHeaders["UserName"] = m_creds.UserName;
			requestHeaders["Pswd"] = m_creds.Password;
			// The headers are set before forwarding so the next sink serializes them with the
			// request.
			requestHeaders["FacilityID"] = m_creds.FacilityID.ToString();

			// Send the message through to the remainder of the channel sink chain.
			m_nextSink.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);

			// Mono's binary formatter never closes the response stream, which keeps the HTTP
			// connection busy until the channel runs out of connections: hand back a copy.
			MemoryStream response = new MemoryStream();
			responseStream.CopyTo(response);
			responseStream.Close();
			response.Position = 0;
			responseStream = response;
		}

		#endregion
	}
}
