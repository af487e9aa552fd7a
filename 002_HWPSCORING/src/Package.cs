/*
 * Keeps a static, append-only registry of answer sources in SourceInfoList, and callers refer to
 * them by list index. Entries come from three places: a zip package whose files.lst indexes its
 * entries, a directory with its own files.lst, or single calls to AddSource. A package can be read
 * through an Encryption stream and can also carry a zip entry password. Both passwords are stored
 * in PackageList, keyed by package path, and each later read reopens and decrypts the package.
 * FindSourceIndex loads every summary text and returns the indices whose similarity to a target is
 * at least 0.7.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using MelvoVik;
using HwpLib;
using Ionic.Zip;

namespace HWPSCORING
{
    internal static class Package
    {
        /// <summary>
        /// Each line of this index holds four tab-separated fields: name, exam, source file and
        /// summary file.
        /// </summary>
        private const string FILEINFO_NAME = "files.lst";

        /// <summary>
        /// A source's position in this list is the index used by ExtractSourceToBuffer,
        /// SummaryTextFromSource and GetSourceName. This class only appends to the list, so indices
        /// stay stable.
        /// </summary>
        private static List<SourceFileInfo> SourceInfoList = new List<SourceFileInfo>();
        private static Dictionary<string, PackageInfo> PackageList = new Dictionary<string, PackageInfo>();

        //하나의 Package를 읽었을 때 등재된 정답의 숫자만큼 낸다.
        public static int AddSourceFromPackage(string _package, string _decryptcode, string _filepass)
        {
            // There are two password layers: _decryptcode wraps the whole file in an Encryption
            // stream, and _filepass opens the zip entries. The index is copied into memory before
            // the file stream closes.
            if (!File.Exists(_package))
            {
                throw new FileNotFoundException(_package);
            }

            byte[] outbuf = null;

            using (FileStream input = new FileStream(_package, FileMode.Open, FileAccess.Read))
            {
                if (string.IsNullOrEmpty(_decryptcode))
                {
                    using (ZipFile zip = Ionic.Zip.ZipFile.Read(input))
                    {
                        if (!zip.ContainsEntry(FILEINFO_NAME))
                        {
                            throw new InvalidDataException("해당 파일은 여러 파일에 대한 색인 파일을 생성하지 않습니다.");
                        }
                        outbuf = ExtractToBuffer(zip[FILEINFO_NAME], _filepass);
                    }
                }
                else
                {
                    // A wrong decrypt code or entry password shows up as a ZipException, which is
                    // rethrown as InvalidDataException. In the unencrypted branch, a ZipException
                    // propagates as it is.
                    try
                    {
                        using (Encryption decrpyt = new Encryption(input, _decryptcode))
                        {
                            using (ZipFile zip = Ionic.Zip.ZipFile.Read(decrpyt))
                            {
                                if (!zip.ContainsEntry(FILEINFO_NAME))
                                {
                                    throw new InvalidDataException("해당 파일은 여러 파일에 대한 색인 파일을 생성하지 않습니다.");
                                }
                                outbuf = ExtractToBuffer(zip[FILEINFO_NAME], _filepass);
                            }
                        }
                    }
                    catch (ZipException)
                    {
                        throw new InvalidDataException("비밀번호가 잘못 되었거나 파일이 손상되었습니다.");
                    }
                }
            }

            // The package is registered only after its index was read. If the same package is
            // added again, the first passwords are kept but its entries are appended again: a
            // package with 3 entries added twice yields indices 0 to 5.
            if( !PackageList.ContainsKey(_package) ) {
                PackageList.Add(_package, new PackageInfo(_decryptcode, _filepass));
            }

            MemoryStream memstream = new MemoryStream(outbuf);
            StreamReader reader = new StreamReader(memstream, System.Text.Encoding.UTF8);

            int cnt = 0;

            try
            {
                while (!reader.EndOfStream)
                {
                    string sLine = reader.ReadLine();

                    // A line without exactly four fields makes the constructor throw. That error
                    // is wrapped by the general catch, but lines already added before it stay in
                    // the list.
                    SourceInfoList.Add(new SourceFileInfo(_package, sLine));
                    cnt++;
                }
            }
            catch (EndOfStreamException)
            {
            }
            catch (Exception exp)
            {
                reader.Close();
                memstream.Close();

                throw new Exception("HWPSCORING 과정에 대한 정보를 파일로부터 불러오는데 실패하였습니다.", exp);
            }
            finally
            {
                reader.Close();
                memstream.Close();
            }

            return cnt;
        }

        public static void AddSource(string _name, string _exam, string _sourcepath, string _summarypath)
        {
            SourceInfoList.Add(new SourceFileInfo(_name, _exam, _sourcepath, _summarypath));
        }

        /// <summary>
        /// Paths in the third and fourth columns are joined to the directory, so these entries hold
        /// full file paths and no package.
        /// </summary>
        public static int AddSourceFromDirectory(string _dir)
        {
            if (!Directory.Exists(_dir))
            {
                throw new DirectoryNotFoundException(_dir);
            }

            // For example, "C:\data" becomes "C:\data\", so the index path is "C:\data\files.lst".
            if (!_dir.EndsWith("\\") && !_dir.EndsWith("/"))
            {
                _dir += "\\";
            }

            string indexfilename = _dir + FILEINFO_NAME;

            if (!File.Exists(indexfilename))
            {
                throw new FileNotFoundException(indexfilename);
            }

            FileStream input = new FileStream(indexfilename, FileMode.Open, FileAccess.Read);
            StreamReader sync = new StreamReader(input);

            int cnt = 0;
            
            try
            {
                while (!sync.EndOfStream)
                {
                    string[] sLine = sync.ReadLine().Split('\t');

                    // A line with fewer than four fields throws IndexOutOfRangeException, which is
                    // then wrapped. Extra fields are ignored, unlike the exact-four check used for
                    // packaged lines.
                    SourceInfoList.Add(new SourceFileInfo(sLine[0], sLine[1], _dir + sLine[2], _dir + sLine[3]));
                    
                    cnt++;
                }
            }
            catch (EndOfStreamException)
            {

            }
            catch (Exception exp)
            {
                sync.Close();
                input.Close();

                throw new Exception("HWPSCORING 과정에 대한 정보를 파일로부터 불러오는데 실패하였습니다.", exp);
            }
            finally
            {
                sync.Close();
                input.Close();
            }

            return cnt;
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException. A packaged source reopens
        /// its package with the stored passwords on every call and returns the whole entry. Any
        /// other source is read from disk.
        /// </summary>
        public static byte[] ExtractSourceToBuffer(int index)
        {
            SourceFileInfo sfi = SourceInfoList[index];

            if (sfi.IsInPackage)
            {
                if (!System.IO.File.Exists(sfi.Package))
                {
                    throw new FileNotFoundException(string.Format("{0}을 찾으수 없습니다. 이로인해 내부 파일 역시 찾을수 없습니다.", sfi.Package));
                }

                // This path is always present for sources from AddSourceFromPackage, because the
                // package is registered before its lines are parsed.
                PackageInfo pki = PackageList[sfi.Package];

                using (FileStream input = new FileStream(sfi.Package, FileMode.Open, FileAccess.Read))
                {
                    if (string.IsNullOrEmpty(pki.decryptPassword))
                    {
                        using (ZipFile zip = Ionic.Zip.ZipFile.Read(input))
                        {
                            if (!zip.ContainsEntry(sfi.SourceFilename))
                            {
                                throw new FileNotFoundException("패키지에 " + sfi.SourceFilename + "파일이 존재하지 않습니다.");
                            }
                            return ExtractToBuffer(zip[sfi.SourceFilename], pki.filePassword);
                        }
                    }
                    else
                    {
                        using (Encryption decrpyt = new Encryption(input, pki.decryptPassword))
                        {
                            using (ZipFile zip = Ionic.Zip.ZipFile.Read(decrpyt))
                            {
                                if (!zip.ContainsEntry(sfi.SourceFilename))
                                {
                                    throw new FileNotFoundException("패키지에 " + sfi.SourceFilename + "파일이 존재하지 않습니다.");
                                }
                                return ExtractToBuffer(zip[sfi.SourceFilename], pki.filePassword);
                            }
                        }
                    }
                }
            }

            // Only sources without a package reach this point, since every packaged path above
            // either returns or throws.
            if (!File.Exists(sfi.SourceFilename))
            {
                throw new FileNotFoundException(sfi.SourceFilename);
            }

            FileStream stream = new FileStream(sfi.SourceFilename, FileMode.Open, FileAccess.Read);

            byte[] ret = new byte[stream.Length];

            stream.Read(ret, 0, ret.Length);
            stream.Close();

            return ret;
        }

        /// <summary>
        /// Follows the same lookup as ExtractSourceToBuffer but reads the summary entry, which is
        /// decoded as UTF-8.
        /// </summary>
        public static string SummaryTextFromSource(int index)
        {
            SourceFileInfo sfi = SourceInfoList[index];

            if (sfi.IsInPackage)
            {
                if (!System.IO.File.Exists(sfi.Package))
                {
                    throw new FileNotFoundException(string.Format("{0}을 찾으수 없습니다. 이로인해 내부 파일 역시 찾을수 없습니다.", sfi.Package));
                }

                PackageInfo pki = PackageList[sfi.Package];

                using (FileStream input = new FileStream(sfi.Package, FileMode.Open, FileAccess.Read))
                {
                    if (string.IsNullOrEmpty(pki.decryptPassword))
                    {
                        using (ZipFile zip = Ionic.Zip.ZipFile.Read(input))
                        {
                            if (!zip.ContainsEntry(sfi.SummaryFilename))
                            {
                                throw new FileNotFoundException("패키지에 " + sfi.SummaryFilename + "파일이 존재하지 않습니다.");
                            }
                            ZipEntry entity = zip[sfi.SummaryFilename];
                            return Encoding.UTF8.GetString(ExtractToBuffer(entity, pki.filePassword));
                        }
                    }
                    else
                    {
                        using (Encryption decrpyt = new Encryption(input, pki.decryptPassword))
                        {
                            using (ZipFile zip = Ionic.Zip.ZipFile.Read(decrpyt))
                            {
                                if (!zip.ContainsEntry(sfi.SummaryFilename))
                                {
                                    throw new FileNotFoundException("패키지에 " + sfi.SummaryFilename + "파일이 존재하지 않습니다.");
                                }
                                ZipEntry entity = zip[sfi.SummaryFilename];
                                return Encoding.UTF8.GetString(ExtractToBuffer(entity, pki.filePassword));
                            }
                        }
                    }
                }
            }

            if (!File.Exists(sfi.SummaryFilename))
            {
                throw new FileNotFoundException(sfi.SummaryFilename);
            }

            // StreamReader decodes as UTF-8 by default.
            StreamReader reader = new StreamReader(new FileStream(sfi.SummaryFilename, FileMode.Open, FileAccess.Read));
            string ret = reader.ReadToEnd();

            reader.Close();

            return ret;
        }

        /// <summary>
        /// The buffer is sized from the entry's UncompressedSize. The MemoryStream wraps that fixed
        /// array, so extraction writes straight into outbuf. An empty password means the entry is
        /// not encrypted.
        /// </summary>
        public static byte[] ExtractToBuffer(ZipEntry entry, string password)
        {
            byte[] outbuf = new byte[entry.UncompressedSize];
            MemoryStream outstream = new MemoryStream(outbuf, true);

            if (string.IsNullOrEmpty(password))
            {
                entry.Extract(outstream);
            }
            else
            {
                entry.ExtractWithPassword(outstream, password);
            }

            outstream.Close();

            return outbuf;
        }

        /// <summary>
        /// Each iteration reads a summary, so every packaged source reopens and decrypts its
        /// package, and a missing file aborts the whole search. The threshold is inclusive: a ratio
        /// of 0.7 matches, 0.69 does not.
        /// </summary>
        public static int[] FindSourceIndex(string _target)
        {
            List<int> indexlist = new List<int>();

            for (int i = 0; i < SourceInfoList.Count; i++)
            {
                if (SummaryTextFromSource(i).SimilarRatio(_target) >= 0.7)
                {
                    indexlist.Add(i);
                }
            }

            // Returns null rather than an empty array when nothing matches.
            if (indexlist.Count == 0) return null;
            return indexlist.ToArray();
        }

        public static int SourceCount
        {
            get
            {
                return SourceInfoList.Count;
            }
        }

        public static string GetSourceName(int _index)
        {
            return SourceInfoList[_index].Name;
        }

        /// <summary>
        /// Package is the package path for packaged sources, and then the two file names are entry
        /// names inside the zip. It is null for directory or manual sources, where they are file
        /// paths.
        /// </summary>
        struct SourceFileInfo
        {
            public SourceFileInfo(string package, string line)
            {
                string[] v = line.Split('\t');
                // For example, "a\tb\tc" has three fields and is rejected.
                if (v.Length != 4)
                {
                    throw new InvalidDataException("index 파일이 잘못 되었습니다.");
                }

                this.Name = v[0];
                this.Exam = v[1];
                this.Package = package;
                this.SourceFilename = v[2];
                this.SummaryFilename = v[3];
            }

            public SourceFileInfo(string name, string exam, string sourcePath, string summaryPath)
            {
                this.Name = name;
                this.Exam = exam;
                this.Package = null;
                this.SourceFilename = sourcePath;
                this.SummaryFilename = summaryPath;
            }

            public string Name;
            public string Exam;
            
            public string Package;
            public string SourceFilename;
            public string SummaryFilename;

            /// <summary>
            /// An empty package string also counts as not packaged.
            /// </summary>
            public bool IsInPackage
            {
                get
                {
                    return !string.IsNullOrEmpty(this.Package);
                }
            }
        }

        /// <summary>
        /// decryptPassword is for the Encryption wrapper and filePassword is for the zip entries.
        /// An empty value skips that layer.
        /// </summary>
        struct PackageInfo
        {
            public PackageInfo(string encrypt, string file)
            {
                decryptPassword = encrypt;
                filePassword = file;
            }

            public string decryptPassword;
            public string filePassword;
        }
    }
}
