using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace DomainModel.Core.Common.Utility.Zip
{
    /// <summary>
    /// A ZIP archive written at a path: files are added, then Save writes them all.
    /// </summary>
    public sealed class ZipFile : IDisposable
    {
        private readonly string m_path;
        private readonly List<string> m_files = new List<string>();
        private FileStream m_zipStream;

        public ZipFile(string path)
        {
            m_path = path;
            this.UseFullyQualifiedPaths = true;
        }

        /// <summary>
        /// When false, each entry is named by the file's name alone, not by the path it was added by.
        /// </summary>
        public bool UseFullyQualifiedPaths { get; set; }

        /// <summary>
        /// The saved archive, opened for reading.
        /// </summary>
        public FileStream ZipStream
        {
            get
            {
                if (m_zipStream == null)
                    m_zipStream = new FileStream(m_path, FileMode.Open, FileAccess.Read);
                return m_zipStream;
            }
        }

        public void AddFile(string fileName)
        {
            m_files.Add(fileName);
        }

        public void Save()
        {
            using (ZipArchive archive = new ZipArchive(new FileStream(m_path, FileMode.Create), ZipArchiveMode.Create))
            {
                foreach (string fileName in m_files)
                {
                    string entryName = this.UseFullyQualifiedPaths ? fileName : Path.GetFileName(fileName);
                    using (Stream entry = archive.CreateEntry(entryName).Open())
                    using (FileStream input = File.OpenRead(fileName))
                    {
                        input.CopyTo(entry);
                    }
                }
            }
        }

        public void Dispose()
        {
            if (m_zipStream != null)
                m_zipStream.Dispose();
        }
    }
}
