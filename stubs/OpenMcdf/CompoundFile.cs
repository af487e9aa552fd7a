// Stand-in: the OpenMcdf 2.x API (CompoundFile, CFStorage, CFStream, CFItem, CFFileFormatException)
// that the HWP readers call. NuGet serves only OpenMcdf 3.3.0, whose API differs, so these members
// hand the work on to OpenMcdf 3.3.0 (RootStorage, Storage, CfbStream).
using System;
using System.Collections.Generic;
using System.IO;

namespace OpenMcdf
{
    public class CFFileFormatException : Exception
    {
        public CFFileFormatException(string message, Exception inner) : base(message, inner) { }
    }

    public class CFItem
    {
        internal CFItem(string name, bool isStream)
        {
            Name = name;
            IsStream = isStream;
        }

        public string Name { get; }
        public bool IsStream { get; }
        public bool IsStorage { get { return !IsStream; } }
    }

    public class CFStream : CFItem
    {
        private readonly byte[] m_data;

        /// <summary>
        /// The whole stream is copied into memory when the item is made, so GetData still works
        /// after Close, unlike OpenMcdf 2.x, whose CFStream reads from the file on each call and
        /// throws once the file is closed.
        /// </summary>
        internal CFStream(Storage parent, string name) : base(name, true)
        {
            using (CfbStream stream = parent.OpenStream(name))
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                m_data = copy.ToArray();
            }
        }

        public byte[] GetData()
        {
            return (byte[])m_data.Clone();
        }
    }

    public class CFStorage : CFItem
    {
        private readonly Storage m_storage;

        internal CFStorage(Storage storage) : base(storage.EntryInfo.Name, false)
        {
            m_storage = storage;
        }

        public CFStorage GetStorage(string name)
        {
            return new CFStorage(m_storage.OpenStorage(name));
        }

        public CFStream GetStream(string name)
        {
            return new CFStream(m_storage, name);
        }

        public IEnumerable<CFItem> GetEntries()
        {
            foreach (EntryInfo entry in m_storage.EnumerateEntries())
                yield return new CFItem(entry.Name, entry.Type == EntryType.Stream);
        }

        public void VisitEntries(Action<CFItem> action, bool recursive)
        {
            foreach (CFItem item in GetEntries())
            {
                action(item);
                if (recursive && item.IsStorage)
                    GetStorage(item.Name).VisitEntries(action, true);
            }
        }
    }

    public class CompoundFile
    {
        private readonly RootStorage m_root;

        public CompoundFile(string fileName)
        {
            m_root = Open(() => OpenMcdf.RootStorage.OpenRead(fileName, StorageModeFlags.None));
            RootStorage = new CFStorage(m_root);
        }

        public CompoundFile(Stream stream)
        {
            m_root = Open(() => OpenMcdf.RootStorage.Open(stream, StorageModeFlags.LeaveOpen));
            RootStorage = new CFStorage(m_root);
        }

        public CFStorage RootStorage { get; }

        public void Close()
        {
            m_root.Dispose();
        }

        private static RootStorage Open(Func<RootStorage> open)
        {
            try
            {
                return open();
            }
            catch (Exception e) when (e is FileFormatException || e is EndOfStreamException)
            {
                // Input shorter than a compound-file header ends in EndOfStreamException.
                throw new CFFileFormatException(e.Message, e);
            }
        }
    }
}
