namespace RENBEBEX.TalveVia.Client.MessageAgents
{
	using System;
	using System.IO;

	using RENBEBEX.TalveVia;
	using RENBEBEX.TalveVia.Types.DTOs;
	using System.Configuration;
	using System.Globalization;

	/// <summary>
	/// Abstract base class for message agents that handle work incoming server-side work requests.
	/// </summary>
	public abstract class MessageAgent
	{
		#region Members

		/// <summary>
		/// This event is used to indicate that an error has occurred.
		/// </summary>
		public event MessageAgentErrorEventHandler Errored;

		protected virtual string DataRootPath
		{
			get
			{
				return System.Configuration.ConfigurationManager.AppSettings["DataRootPath"];
			}
		}

		static MessageAgent()
		{
			// We must ensure that the data root path exists before any agent attempts to work on that.
			EnsureDirectory(ConfigurationManager.AppSettings["DataRootPath"], EnsureDataRootIsEncrypted);
		}

		private static bool EnsureDataRootIsEncrypted
		{
			get
			{
				// A missing setting means no encryption; any other value must parse as true or
				// false, or the static constructor throws and no agent can be created.
				if (ConfigurationManager.AppSettings["EnsureDataRootPathEncryption"] == null)
				{
					return false;
				}
				else
				{
					return Boolean.Parse(ConfigurationManager.AppSettings["EnsureDataRootPathEncryption"]);
				}
			}
		}

		#endregion

		#region Construction

		protected MessageAgent()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Derived agent classes must implement this method to do whatever processing is required to service a given work item.
		/// </summary>
		/// <param name="item"></param>
		public abstract void ProcessWorkItem(WorkItem item);

		/// <summary>
		/// Creates a string to be used as a "last updated" value for a document.
		/// </summary>
		/// <returns>The value that should be placed in the document's "last updated" field.</returns>
		protected string CreateLastUpdatedValue()
		{
			return DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Ensures that the directory part of a given file path exists, creating it when necessary.
		/// </summary>
		/// <param name="path">The file path to operate on.  The expected format of the path is &lt;directory&gt;\&lt;filename&gt;.</param>
		protected static void EnsureDirectory(string path)
		{
			EnsureDirectory(path, false);
		}

		/// <summary>
		/// Ensures that the directory part of a given file path exists, creating it when necessary.
		/// </summary>
		/// <param name="path">The file path to operate on.  The expected format of the path is &lt;directory&gt;\&lt;filename&gt;.</param>
		protected static void EnsureDirectory(string path, bool ensureEncrypted)
		{
			// Find the directory part of the path.
			int index = path.LastIndexOf(Path.DirectorySeparatorChar);

			if (index > 0)
			{
				// And ensure that the directory exists.
				string dir = path.Substring(0, index);
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}

				// Now ensure encryption if specified
				if (ensureEncrypted && (File.GetAttributes(path) & FileAttributes.Encrypted) != FileAttributes.Encrypted)
				{
					// File.Encrypt applies EFS to the folder, so files created in it later are
					// encrypted.
					File.Encrypt(dir);
				}
			}
		}

		/// <summary>
		/// Raises the <c>Errored</c> event to inform callers that an error has occurred.
		/// </summary>
		protected void OnError(string format, params object[] args)
		{
			this.OnError(false, format, args);
		}

		/// <summary>
		/// Raises the <c>Errored</c> event to inform callers that an error has occurred.
		/// </summary>
		protected void OnError(bool isWarning, string format, params object[] args)
		{
			// With no subscriber the error is dropped without notice.
			if (this.Errored != null)
			{
				// The message is formatted only when someone is listening, so a malformed format
				// string throws only then.
				MessageAgentErrorEventArgs eventArgs = new MessageAgentErrorEventArgs(string.Format(format, args), isWarning);
				this.Errored(this, eventArgs);
			}
		}

		#endregion
	}
	/// <summary>
	/// Abstract class for message agents that are use a data source to insulate the agent from the underlying
	/// medium being used to preserve data.
	/// </summary>
	/// <typeparam name="T">The type of document being operated against.</typeparam>
	public abstract class MessageAgent<T> : MessageAgent where T : class, new()
	{
		#region Construction

		protected MessageAgent()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Derived agent classes must implement this method to return an appropriate data store instance
		/// for the type of document with which the agent deals.
		/// </summary>
		/// <param name="item">The WorkItem instance to use when creating the data store.</param>
		/// <returns>An initialized instance of the data store to use.</returns>
		protected abstract Data.DataStore<T> GetDataStore(WorkItem item);

		#endregion
	}
}
