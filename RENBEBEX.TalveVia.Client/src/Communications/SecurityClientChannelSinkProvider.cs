/*
 * Builds a .NET Remoting client sink that carries account credentials. CreateSink first obtains
 * the sink from the next provider in the chain, then wraps it in a SecurityClientChannelSink whose
 * credentials are read from the properties given at construction.
 */
using System.Collections;
using System.Runtime.Remoting.Channels;

namespace RENBEBEX.TalveVia.Client.Communications
{
    public sealed class SecurityClientChannelSinkProvider : IClientChannelSinkProvider
    {
        private IClientChannelSinkProvider m_next;
        private IDictionary m_properties;

        /// <summary>
        /// Leaves m_properties null, so calling CreateSink on an instance built this way throws
        /// when it reads the properties.
        /// </summary>
        public SecurityClientChannelSinkProvider()
        { }

        public SecurityClientChannelSinkProvider(IDictionary properties, ICollection providerData)
        {
            m_properties = properties;
        }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
        {
            IClientChannelSink nextSink = null;

            if (m_next != null)
            {
                nextSink = m_next.CreateSink(channel, url, remoteChannelData);

                // A null from the next provider means no sink is created here either.
                if (nextSink == null)
                    return null;
            }

            // Every key must be present and both IDs must parse as long, or this throws.
            long accountID = long.Parse(m_properties["AccountID"].ToString());
            long facilityID = long.Parse(m_properties["FacilityID"].ToString());
            string userName = m_properties["UserName"].ToString();
            string password = m_properties["Password"].ToString();

            return new SecurityClientChannelSink(nextSink, new TalveViaCredentials(userName, password, accountID, facilityID));
        }

        public IClientChannelSinkProvider Next
        {
            get { return m_next; }
            set { m_next = value; }
        }
    }
}
