/*
 * Holds the state shared by every parser while a document is read: per-type lists of metadata
 * records, one current instance per type, and header and footer choices per page parity. It also
 * keeps a stack of open fields, running counters for note, figure, table and equation numbers, and
 * the list of pages. The constructor fills the metadata by passing each DocInfo record,
 * breadth-first, to RecordFactory, and later readers look entries up by type and position. The
 * registries are keyed by the static type argument, so an object must be read back under the same
 * type it was stored with.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace MelvoVik.HwpLib
{
    public class HwpContext
    {
        /// <summary>
        /// Keeps the header or footer registered for both pages, odd pages and even pages, for one
        /// type.
        /// </summary>
        private class PageDefine<T> where T : HeaderFooter
        {
            public T Both { get; set; }
            public T Odd { get; set; }
            public T Even { get; set; }

            public T Get(int page)
            {
                // A parity-specific entry wins over the both-pages one: page 3 returns Odd if it
                // is set, else Both, and page 4 returns Even, else Both. Because C# keeps the sign
                // in %, a negative odd page number takes the even branch.
                if ((page % 2) == 1)
                    return Odd != null ? Odd : Both;
                else
                    return Even != null ? Even : Both;
            }
        }

        public static class Versions
        {
            public const uint HWP2020 = (5 << 24) + (1 << 16) + (0 << 8) + (0 << 0);
            public const uint HWP2010 = (5 << 24) + (0 << 16) + (3 << 8) + (0 << 0);
            public const uint HWP2007 = (5 << 24) + (0 << 16) + (2 << 8) + (0 << 0);
            public const uint HWP2005 = (5 << 24) + (0 << 16) + (1 << 8) + (0 << 0);
        }

        /// <summary>
        /// meta keeps every record pushed for each type, in order, while instance keeps only the
        /// latest object for each type.
        /// </summary>
        Dictionary<Type, List<object>> meta = new Dictionary<Type, List<object>>();
        Dictionary<Type, object> instance = new Dictionary<Type, object>();
        Stack<Field> fieldStack = new Stack<Field>();

        public List<Page> Pages { get; private set; } = new List<Page>();
        public uint Version { get { return File.Header.TotalVersion; } }
        protected HwpFile File { get; private set; }
        public IExceptionCollector ExceptionCollector { get; protected set; }
        public int FootNoteNumber { get; set; } = 1;
        public int EndNoteNumber { get; set; } = 1;
        public int FigureNumber { get; set; } = 1;
        public int TableNumber { get; set; } = 1;
        public int EquationNumber { get; set; } = 1;

        public HwpContext(HwpFile file)
        {
            this.File = file ?? throw new ArgumentNullException("file");
            // File must be set before this check because Version reads its header. The default
            // numbering pushed here takes ID 1 for its type, so later entries of that type start
            // from ID 2.
            if (this.Version >= Versions.HWP2007)
            {
                PushMeta(Numbering.DefaultNumbering());
            }

            // The order is breadth-first: with top-level records A (child a1) and B, the order is
            // A, B, a1.
            Queue<HwpRecord> queue = new Queue<HwpRecord>(file.DocInfo.Records);
            while (queue.Count > 0)
            {
                HwpRecord record = queue.Dequeue();
                RecordFactory.Create(this, record);

                foreach (var child in record.Children)
                {
                    queue.Enqueue(child);
                }
            }
        }

        public T PushMeta<T>(T obj) where T : HwpMeta
        {
            Type type = typeof(T);
            if (!meta.ContainsKey(type))
            {
                meta[type] = new List<object>();
            }

            meta[type].Add(obj);
            // IDs are 1-based positions, so the first object of a type gets ID 1, and this
            // replaces any ID set before the push.
            obj.ID = meta[type].Count;

            return obj;
        }

        /// <summary>
        /// Takes a 0-based index, one less than the ID that PushMeta assigned; an index out of
        /// range or an unknown type gives null.
        /// </summary>
        public T GetMeta<T>(int index) where T : HwpMeta
        {
            Type type = typeof(T);
            if (!meta.ContainsKey(type))
                return null;

            List<object> objs = meta[type];
            if (index < 0 || index >= objs.Count)
                return null;

            return objs[index] as T;
        }

        public IEnumerable<T> ListMeta<T>() where T : HwpMeta
        {
            Type type = typeof(T);
            if (meta.ContainsKey(type))
            {
                foreach (var obj in meta[type])
                {
                    yield return obj as T;
                }
            }
        }

        public int CountMeta<T>() where T : HwpMeta
        {
            Type type = typeof(T);
            if(!meta.ContainsKey(type))
            {
                return 0;
            }

            return meta[type].Count;
        }

        /// <summary>
        /// Returns the 0-based index together with the first match, or null when nothing matches or
        /// the type was never pushed.
        /// </summary>
        public Tuple<int, T> FindMeta<T>(Func<T, bool> finder) where T : HwpMeta
        {
            Type type = typeof(T);
            if (!meta.ContainsKey(type))
                return null;

            List<object> objs = meta[type];
            for (int i = 0; i < objs.Count; ++i)
            {
                if (objs[i] is T t && finder.Invoke(t))
                {
                    return new Tuple<int, T>(i, t);
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces the current instance for T and returns the one it replaced, or null if there
        /// was none.
        /// </summary>
        public T SetContext<T>(T obj) where T : class
        {
            Type type = typeof(T);
            if (instance.ContainsKey(type))
            {
                object prior = instance[type];
                instance[type] = obj;

                return prior as T;
            }
            else
            {
                instance[type] = obj;
                return null;
            }
        }

        public T GetContext<T>() where T : class
        {
            Type type = typeof(T);
            if (!instance.ContainsKey(type))
                return null;

            return instance[type] as T;
        }

        public void SetPageContext<T>(T obj) where T : HeaderFooter
        {
            var page = GetContext<PageDefine<T>>();
            if (page == null)
            {
                page = new PageDefine<T>();
            }

            // An unrecognized Page string changes no slot, though the holder is still registered.
            switch (obj.Page)
            {
                case "양 쪽":
                    page.Both = obj;
                    break;
                case "홀수 쪽":
                    page.Odd = obj;
                    break;
                case "짝수 쪽":
                    page.Even = obj;
                    break;
            }

            // Each type argument T gets its own holder, so entries of different types do not
            // overwrite each other.
            SetContext(page);
        }

        public T GetPageContext<T>(int page) where T : HeaderFooter
        {
            var obj = GetContext<PageDefine<T>>();

            return obj?.Get(page);
        }

        public bool IsFieldEmpty { get => fieldStack.Count == 0; }

        public void PushField(Field field)
        {
            fieldStack.Push(field);
        }

        public Field PopField()
        {
            // Throws InvalidOperationException on an empty stack, so check IsFieldEmpty first.
            return fieldStack.Pop();
        }

        public byte[] GetBinaryData(int index, string ext)
        {
            return this.File.GetBinaryData(index, ext);
        }

        public byte[] GetBinaryData(BinaryData binData)
        {
            // Passes the record's ID, extension and compression text to the file lookup.
            return this.File.GetBinaryData(binData.ID, binData.Extension, binData.Compress);
        }

        public Page NewPage()
        {
            // The new page receives the current page before replacing it as the context, and is
            // then appended to Pages.
            Page page = new Page(this, this.GetContext<Page>());
            this.SetContext(page);

            Pages.Add(page);

            return page;
        }
    }
}
