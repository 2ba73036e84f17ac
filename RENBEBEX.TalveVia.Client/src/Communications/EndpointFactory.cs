/*
 * Builds remoting proxies for service interfaces by joining a URL root with the endpoint name
 * carried by each interface's ServiceInterfaceAttribute. The static constructor loads the remoting
 * configuration file named in app settings. It then reads the root application URL and account ID,
 * and asks the routing service for an account-specific URL root. GetEndpoint<T> reads that root
 * through VersionSpecificURLRoot, which retries the routing call while the root is still null.
 * SetVersionSpecificURLRoot lets callers replace the root directly, and every write to the root
 * happens under the one shared lock.
 */
using System;
using System.Configuration;
using System.Runtime.Remoting;

using RENBEBEX.TalveVia.Types.Interfaces;

namespace RENBEBEX.TalveVia.Client.Communications
{
    public static class EndpointFactory
    {
        #region CONSTANTS


        /// <summary>
        /// Plain concatenation, so the root must already end in "/": root "R/" and endpoint name
        /// "N" give "R/N".
        /// </summary>
        private const string URL_FORMAT = "{0}{1}";

        #endregion

        #region Class Constructor

        static EndpointFactory()
        {
            // The lock must exist before InitializeVersionSpecificURLRoot runs below, since that
            // method locks on it.
            s_lock = new object();
            // A missing RemotingConfigFile setting throws from the static constructor, so this and
            // every later use of the class fails with a TypeInitializationException.
            if (ConfigurationManager.AppSettings["RemotingConfigFile"] != null)
            {
                RemotingConfiguration.Configure(ConfigurationManager.AppSettings["RemotingConfigFile"], false);
            }
            else
            {
                throw new InvalidOperationException("Remoting Configuration File is not present.");
            }

            s_rootAppURL = ConfigurationManager.AppSettings["RootAppURL"];
            // long.Parse throws if AccountID is missing or not a number, failing type
            // initialization the same way.
            s_accountID = long.Parse(ConfigurationManager.AppSettings["AccountID"]);
            // A failed routing call is not fatal here: the method returns false, the root stays
            // null and the property getter retries on later access.
            InitializeVersionSpecificURLRoot();
        }

        #endregion

        public static T GetEndpoint<T>() where T : class 
        {
            // Null means the lazy routing call failed again on this access.
            if (VersionSpecificURLRoot == null)
            {
                throw new InvalidOperationException("VersionSpecificURLRoot is not set.");
            }

            string url = string.Format(
                    URL_FORMAT,
                    VersionSpecificURLRoot,
                    GetEndpoint(typeof(T))
                );

            return Activator.GetObject(typeof(T), url) as T;
        }

        /// <summary>
        /// The given root is stored as is, with no trailing slash added, unlike the routed root.
        /// </summary>
        public static void SetVersionSpecificURLRoot(string url)
        {
            lock(s_lock)
            {
                s_versionSpecificURLRoot = url;
            }
        }

        public static string VersionSpecificURLRoot
        {
            get
            {
                // Double-checked test: the unlocked check skips the lock once a root is set, and
                // the locked re-check stops several waiting threads from each calling the routing
                // service.
                if (s_versionSpecificURLRoot == null)
                {
                    lock (s_lock)
                    {
                        if (s_versionSpecificURLRoot == null &&
                            !InitializeVersionSpecificURLRoot())
                        {
                            return null;
                        }
                    }
                }

                return s_versionSpecificURLRoot;
            }
        }

        #region Private Members

        #region Private Methods

        /// <summary>
        /// Monitor locks are re-entrant, so entering s_lock here while the getter already holds it
        /// does not block.
        /// </summary>
        private static bool InitializeVersionSpecificURLRoot()
        {
            string lastUrl = s_versionSpecificURLRoot;
            lock (s_lock)
            {
                try
                {
                    string url = string.Format(
                            URL_FORMAT,
                            s_rootAppURL,
                            GetEndpoint(typeof(ITalveViaRoutingService))
                        );

                    ITalveViaRoutingService remoteObject =
                        Activator.GetObject(typeof(ITalveViaRoutingService), url) as
                        ITalveViaRoutingService;

                    string root = remoteObject.GetTalveViaURL(s_accountID);

                    // Make sure the URL ends with a forward slash before other threads can see it.
                    if (!root.EndsWith("/"))
                    {
                        root += "/";
                    }

                    s_versionSpecificURLRoot = root;

                    return true;
                }
                catch (Exception)
                {
                    // Any failure, including a null proxy or a null reply from GetTalveViaURL,
                    // restores the value seen on entry and reports false.
                    s_versionSpecificURLRoot = lastUrl;
                    return false;
                }
            }
        }

        private static string GetEndpoint(Type type)
        {
            // Passing false means only attributes declared directly on the type count, not
            // inherited ones.
            ServiceInterfaceAttribute[] attrs = type.GetCustomAttributes(typeof(ServiceInterfaceAttribute), false) as ServiceInterfaceAttribute[];
            // Exactly one attribute is required; a type without one falls through to the
            // exception.
            if (attrs != null && attrs.Length == 1)
            {
                return attrs[0].EndpointName;
            }

            throw new ArgumentOutOfRangeException("Unsupported or misconfigured service interface type specified.");
        }

        #endregion

        #endregion

        #region STATIC FIELDS

        // holds the common part of the URLs for all web services
        // To be set during initialization.
        private static readonly string s_rootAppURL;

        // ID of the account. To be set during initialization.
        private static readonly long s_accountID;

        // The root URL that is valid for this client.
        // To be set during initialization.
        private static string s_versionSpecificURLRoot;

        // For thread safety.
        private static object s_lock;

        #endregion
    }
}
