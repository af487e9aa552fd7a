/*
 * Recovers a byte payload from a stream that begins with a flag byte and two more skipped bytes.
 * If the complemented flag byte has bit 2 set, the rest is DES-decrypted into a shared buffer; if
 * it has bit 8 set, the data is then inflated with raw Deflate into a second shared buffer. Both
 * buffers are static and reused on every call. DisableAction serializes callers on a shared lock,
 * and the result is always copied out as a fresh array.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Globalization;

namespace PelmeDex {

    internal class MethodOptions {
        /// <summary>
        /// Lock object taken by DisableAction so that only one caller at a time reuses the two
        /// static MemoryStream buffers.
        /// </summary>
        private static readonly object currentLog;
        /// <summary>
        /// Set to int.MaxValue in the static constructor, which makes the capacity branch size the
        /// decrypt buffer from the input stream's length.
        /// </summary>
        private static readonly int queryCollection;
        /// <summary>
        /// Set to int.MinValue, which makes the capacity branch size the inflate buffer at twice
        /// the input length.
        /// </summary>
        private static readonly int nodeEnabled;

        /// <summary>
        /// Static scratch streams: sessionCollection receives decrypted bytes and currentPath
        /// receives inflated bytes. Each call rewinds them rather than allocating new streams.
        /// </summary>
        private static readonly MemoryStream sessionCollection = null, currentPath = null;
        private static readonly byte managerHandle;
        static MethodOptions() {
            queryCollection = int.MaxValue;
            nodeEnabled = int.MinValue;
            sessionCollection = new MemoryStream(0);
            currentPath = new MemoryStream(0);
            currentLog = new object();
        }
        public MethodOptions() {
        }
        /// <summary>
        /// Returns the assembly's simple name, which is the part of FullName before the first
        /// comma, or the whole FullName when there is no comma.
        /// </summary>
        private static string IncreaseAddin(Assembly currentLog) {
            string e = currentLog.FullName;
            int o = e.IndexOf(',');
            if (o >= 0) {
                e = e.Substring(0, o);
            }
            return e;
        }
        /// <summary>
        /// Parses the 16 hex digits after "PublicKeyToken=" into 8 bytes. Returns null if the token
        /// is absent, is "null", or fails to parse. For example, the token "0123456789abcdef" gives
        /// the bytes 01 23 45 67 89 ab cd ef on a little-endian machine, because BitConverter's
        /// little-endian output is reversed.
        /// </summary>
        private static byte[] DisableSolution(Assembly currentLog) {
            try {
                string e = currentLog.FullName;
                int o = e.IndexOf("PublicKeyToken=");
                if (o < 0) {
                    o = e.IndexOf("publickeytoken=");
                }
                if (o < 0) {
                    return null;
                }
                // 15 is the length of "PublicKeyToken=". A following 'n' or 'N' means the token
                // reads "null", so the assembly is unsigned.
                o += 15;
                if (e[o] == 'n' || e[o] == 'N') {
                    return null;
                }
                string p = e.Substring(o, 16);
                long q = long.Parse(p, NumberStyles.HexNumber);
                byte[] r = BitConverter.GetBytes(q);
                Array.Reverse(r);
                return r;
            }
            catch {
            }
            return null;
        }
      /// <summary>
      /// Holding the lock keeps other threads off the shared buffers until HideDeployment has
      /// copied its result with ToArray.
      /// </summary>
      internal static byte[] DisableAction(Stream currentLog) {
            byte[] e;
            lock (MethodOptions.currentLog)
            {
                e = HideDeployment(97L, currentLog);
            }
            return e;
        }
        /// <summary>
        /// The long argument is ignored. If the host refuses the lock with HostProtectionException,
        /// the stream is decoded again without locking.
        /// </summary>
        internal static byte[] ClonePane(long currentLog, Stream queryCollection) {
            try {
                return DisableAction(queryCollection);
            }
            catch (System.Security.HostProtectionException) {
                return HideDeployment(97L, queryCollection);
            }
        }

        /// <summary>
        /// Expects the stream at a header of one flag byte and two ignored bytes. When encrypted,
        /// an 8-byte IV and an 8-byte key follow, then the payload up to the end of the stream.
        /// </summary>
        internal static byte[] HideDeployment(long currentLog, Stream queryCollection) {
            Stream e = queryCollection;
            MemoryStream o = null;
            ushort p = (ushort)queryCollection.ReadByte();
            // The flags are stored complemented, so a stored byte of 0xF5 becomes 0x0A, which sets
            // both bit 2 (decrypt) and bit 8 (inflate).
            p = (ushort)~p;
            for (int q = 1; q < 3; q++) {
                queryCollection.ReadByte();
            }
            if ((p & 2) != 0) {
                DESCryptoServiceProvider r = new DESCryptoServiceProvider();
                byte[] s = new byte[8];
                queryCollection.Read(s, 0, 8);
                r.IV = s;
                byte[] t = new byte[8];
                queryCollection.Read(t, 0, 8);
                bool u = true;
                foreach (byte v in t) {
                    if (v != 0) {
                        u = false;
                        break;
                    }
                }
                // An all-zero key in the header means the key comes from the executing assembly's
                // public key token instead.
                if (u) {
                    t = DisableSolution(Assembly.GetExecutingAssembly());
                }
                r.Key = t;
                if (sessionCollection == null) {
                    if (MethodOptions.queryCollection == int.MaxValue) {
                        sessionCollection.Capacity = (int)queryCollection.Length;
                    }
                    else {
                        sessionCollection.Capacity = MethodOptions.queryCollection;
                    }
                }
                sessionCollection.Position = 0L;
                {
                    ICryptoTransform w = r.CreateDecryptor();
                    int x = w.InputBlockSize;
                    int dummyOutputBlockSize = w.OutputBlockSize;
                    byte[] y = new byte[w.OutputBlockSize];
                    {
                        byte[] z = new byte[w.InputBlockSize];
                        {
                            int aa = (int)queryCollection.Position;
                            {
                                int ab;
                                // Whole blocks are transformed while more than one block remains,
                                // so TransformFinalBlock always receives the last 1 to 8 bytes and
                                // can strip the padding. For example, with 20 bytes after the
                                // header, two 8-byte blocks go through the loop and the final call
                                // gets 4 bytes.
                                while (aa + x < queryCollection.Length) {
                                    queryCollection.Read(z, 0, x);
                                    ab = w.TransformBlock(z, 0, x, y, 0);
                                    sessionCollection.Write(y, 0, ab);
                                    aa += x;
                                }
                                queryCollection.Read(z, 0, (int)(queryCollection.Length - aa));
                                {
                                    byte[] ac = w.TransformFinalBlock(z, 0, (int)(queryCollection.Length - aa));
                                    sessionCollection.Write(ac, 0, ac.Length);
                                    e = sessionCollection;
                                    e.Position = 0L;
                                    o = sessionCollection;
                                }
                            }
                        }
                    }
                }
            }
            {
                // The inflate input is the decrypted buffer if decryption ran, and otherwise the
                // original stream from its current position. A failure during inflation is
                // swallowed, and o keeps whatever buffer it held before.
                if ((p & 8) != 0) {
                    try {
                        if (currentPath == null) {
                            if (nodeEnabled == int.MinValue) {
                                currentPath.Capacity = (int)e.Length * 2;
                            }
                            else {
                                currentPath.Capacity = nodeEnabled;
                            }
                        }
                        currentPath.Position = 0L;
                        {
                            DeflateStream ad = new DeflateStream(e, CompressionMode.Decompress);
                            {
                                int ae = 1000;
                                byte[] ag = new byte[ae];
                                int af;
                                // Reads in 1000-byte chunks and stops at the first read that
                                // returns fewer than 1000 bytes.
                                do {
                                    af = ad.Read(ag, 0, ae);
                                    if (af > 0) {
                                        currentPath.Write(ag, 0, af);
                                    }
                                }
                                while (af >= ae);
                                o = currentPath;
                            }
                        }
                    }
                    catch (Exception) {
                    }
                }
                // With neither flag set, no buffer was filled, so the remaining raw bytes of the
                // input are returned unchanged.
                if (o != null) {
                    return o.ToArray();
                }
                {
                    byte[] ah = new byte[queryCollection.Length - queryCollection.Position];
                    queryCollection.Read(ah, 0, ah.Length);
                    return ah;
                }
            }
        }
    }
}
