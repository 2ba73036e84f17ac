namespace RENBEBEX.TalveVia.Client.Data
{
	using System;
	using System.IO;
	using System.Text;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Configuration;
	using System.Globalization;

	using RENBEBEX.TalveVia;
	using RENBEBEX.TalveVia.Types.DataTypes;

	/// <summary>
	/// Abstract type for implementing data store objects that are backed by XML files.
	/// </summary>
	/// <typeparam name="T">The type of document the store holds.</typeparam>
	public abstract class DataStore<T> where T : class, new()
	{
		#region Members

		public virtual string DataFile
		{
			get
			{
				// The name's backslashes become this system's separator; a root of C:\Data and a
				// name of Residents\42\Demos.xml give C:\Data\Residents\42\Demos.xml.
				return Path.Combine(DataRootPath, this.DataFileName.Replace('\\', Path.DirectorySeparatorChar));
			}
		}

		protected abstract string DataFileName
		{
			get;
		}

		protected virtual string DataRootPath
		{
			get
			{
				return System.Configuration.ConfigurationManager.AppSettings["DataRootPath"];
			}
		}

		#endregion

		#region Construction

		protected DataStore()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Opens the backing XML file and initializes the store document.
		/// </summary>
		/// <returns>A new instance of the document initialized from the backing XML file.</returns>
		public virtual T Open()
		{
			// The directory is created before the existence check so that a later Save into a new
			// resident folder does not fail on a missing path.
			this.EnsureDirectory(this.DataFile);

			if (!File.Exists(this.DataFile))
			{
				// If the document doesn't exist yet, we create one that is essentially empty.
				return this.CreateNewDocument();
			}

			// If the document is there, we deserialize it.
			using (XmlTextReader reader = new XmlTextReader(this.DataFile))
			{
				// Clearing the resolver keeps the reader from fetching external DTDs or entities
				// named in the file.
				reader.XmlResolver = null;
				// A new serializer is built on every call through GetSerializer, so an override
				// can change the root type or attributes used here.
				return (T)GetSerializer().Deserialize(reader);
			}
		}

		/// <summary>
		/// Opens the backing XML file into an XmlDocument structure that provides access to an XPath-based API.
		/// This method is <b>only</b> suitable for use with an <i>existing</i> data file, as this method cannot create a new file.
		/// </summary>
		/// <returns>An instance of an XmlDocument that provides XPath access into underlying store document.</returns>
		/// <exception cref="InvalidOperationException">If the target file does not currently exist.</exception>
		public virtual XmlDocument OpenXml()
		{
			if (!File.Exists(this.DataFile))
			{
				throw new InvalidOperationException("Cannot use OpenXml to create a new data file.");
			}
			// If the document is there, load it into an XmlDocument for XPath access.
			XmlDocument doc = new XmlDocument();
			// As in Open, external references in the file are never resolved.
			doc.XmlResolver = null;
			doc.Load(this.DataFile);
			return doc;
		}

		/// <summary>
		/// Saves a document to its backing XML file.
		/// </summary>
		/// <param name="document">The document to save.</param>
		public virtual void Save(T document)
		{
			// The writer truncates and overwrites the whole file; a failure during Serialize can
			// leave a partial document behind.
			using (XmlTextWriter writer = new XmlTextWriter(this.DataFile, Encoding.UTF8))
			{
				GetSerializer().Serialize(writer, document);
			}
		}

		/// <summary>
		/// Deletes the backing XML file.
		/// </summary>
		public void Delete()
		{
			if (File.Exists(this.DataFile))
			{
				File.Delete(this.DataFile);
			}
		}

		/// <summary>
		/// Ensures that the directory part of a given file path exists, creating it when necessary.
		/// </summary>
		/// <param name="path">The file path to operate on.  The expected format of the path is &lt;directory&gt;\&lt;filename&gt;.</param>
		protected virtual void EnsureDirectory(string path)
		{
			// Find the directory part of the path.
			int index = path.LastIndexOf(Path.DirectorySeparatorChar);

			// A path with no separator, or one that starts with one, creates no directory.
			if (index > 0)
			{
				// And ensure that the directory exists.
				string dir = path.Substring(0, index);
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}
			}
		}

		/// <summary>
		/// Creates the XmlSerializer to use when serializing the backing XML file.  By default, an XmlSerializer is created for the T type.
		/// </summary>
		/// <returns>An instance of the XmlSerializer to use when serializing the backing XML file.</returns>
		protected virtual XmlSerializer GetSerializer()
		{
			return new XmlSerializer(typeof(T));
		}

		/// <summary>
		/// Creates the in-memory representation of the store document when no document exists.
		/// </summary>
		/// <returns>An instance of the in-memory store document.</returns>
		protected virtual T CreateNewDocument()
		{
			T doc = new T();
			this.InitializeNewDocument(doc);
			return doc;
		}

		/// <summary>
		/// Initializes a new store document instance with its default state values.
		/// </summary>
		/// <param name="doc">The new store document to initialize.</param>
		protected virtual void InitializeNewDocument(T doc)
		{
		}

		/// <summary>
		/// Creates a last updated value for the document using the current time.
		/// </summary>
		protected string CreateLastUpdatedValue()
		{
			// The twelve-hour format with AM/PM, in the invariant culture: 14:05 on 3 March is
			// written as 03/03/yyyy 02:05 PM whatever the machine's culture.
			return DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
