/*
 * Tests the static Package registry of answer sources. Answers come either from a directory
 * holding files.lst or from zip packages that WritePackage builds, with or without a whole-file
 * key and an entry password. Each test reads SourceCount before loading and addresses the new
 * answers from there, because answers from earlier tests stay registered. The Folder fixture is
 * shared by the whole class and deleted only in its Dispose, so every package file stays on disk
 * until the last test has run.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using HWPSCORING;
using Ionic.Zip;
using Xunit;

namespace Tests
{
    /// <summary>
    /// HWPSCORING.Package as MainWindow uses it. Package is one static registry, so each test reads
    /// its answers from SourceCount onwards, and the files stay until the class is done, because
    /// FindSourceIndex reopens every package registered so far.
    /// </summary>
    public class PackageTests : IClassFixture<PackageTests.Folder>
    {
        /// <summary>
        /// xUnit creates one Folder for all tests of this class and disposes it after the last one,
        /// which deletes the directory and everything written into it.
        /// </summary>
        public class Folder : IDisposable
        {
            /// <summary>
            /// The GUID in the name keeps repeated or parallel runs from sharing a directory.
            /// </summary>
            public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PackageTests-" + Guid.NewGuid().ToString("N"));
            public Folder() { Directory.CreateDirectory(Path); }
            public void Dispose() { Directory.Delete(Path, true); }
        }

        /// <summary>
        /// Fixed bytes written for every .hwp answer, so extracted buffers can be compared with
        /// this array byte for byte.
        /// </summary>
        private static readonly byte[] Source = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1, 1, 2, 3 };
        private readonly string m_dir;

        public PackageTests(Folder folder)
        {
            m_dir = folder.Path;
        }

        /// <summary>
        /// Writes a zip with files.lst and the entries (name, text; "*.hwp" entries get Source). With
        /// a key the whole file is encrypted in MelvoVik.Encryption's format: salt (16) | IV (16) |
        /// AES-256-CBC, PKCS7, key = PBKDF2-HMAC-SHA1(key, salt, 10000 iterations, 32 bytes).
        /// </summary>
        private string WritePackage(string key, string entryPassword, string index, params string[] entries)
        {
            MemoryStream zipped = new MemoryStream();
            using (ZipFile zip = new ZipFile())
            {
                // Set before any entry is added, so every entry is protected with it; a null
                // password leaves the entries unencrypted.
                zip.Password = entryPassword;
                zip.AddEntry("files.lst", Encoding.UTF8.GetBytes(index));
                // entries come in (name, text) pairs; for .hwp names the text is ignored, so the
                // tests pass null there.
                for (int i = 0; i < entries.Length; i += 2)
                    zip.AddEntry(entries[i], entries[i].EndsWith(".hwp") ? Source : Encoding.UTF8.GetBytes(entries[i + 1]));
                zip.Save(zipped);
            }

            byte[] file = zipped.ToArray();
            if (key != null)
            {
                byte[] salt = new byte[16], iv = new byte[16];
                // A fixed salt (0..15) and IV (16..31) give the same output for the same input;
                // both are stored ahead of the cipher text.
                for (int i = 0; i < 16; i++) { salt[i] = (byte)i; iv[i] = (byte)(i + 16); }
                using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(key, salt, 10000))
                using (Aes aes = Aes.Create())
                using (ICryptoTransform encryptor = aes.CreateEncryptor(kdf.GetBytes(32), iv))
                {
                    // PKCS7 pads to a whole 16-byte block: a 100-byte zip gives 112 bytes of
                    // cipher text and a 144-byte file.
                    byte[] cipher = encryptor.TransformFinalBlock(file, 0, file.Length);
                    file = new byte[32 + cipher.Length];
                    salt.CopyTo(file, 0);
                    iv.CopyTo(file, 16);
                    cipher.CopyTo(file, 32);
                }
            }

            string path = Path.Combine(m_dir, Guid.NewGuid().ToString("N") + ".pelmedex");
            File.WriteAllBytes(path, file);
            return path;
        }

        [Fact]
        public void AnswersFromADirectoryWithFilesLst()
        {
            // The trailing slash is needed because the paths below are built by plain
            // concatenation.
            string dir = Path.Combine(m_dir, "answers") + "/";
            Directory.CreateDirectory(dir);
            // files.lst holds one tab-separated line per answer: name, a second field, the .hwp
            // file and the summary text file.
            File.WriteAllText(dir + "files.lst", "directory answer\texam\tanswer.hwp\tanswer.txt\n");
            File.WriteAllBytes(dir + "answer.hwp", Source);
            File.WriteAllText(dir + "answer.txt", "directory summary");
            int first = Package.SourceCount;

            Assert.Equal(1, Package.AddSourceFromDirectory(dir));
            Assert.Equal("directory answer", Package.GetSourceName(first));
            Assert.Equal(Source, Package.ExtractSourceToBuffer(first));
            Assert.Equal("directory summary", Package.SummaryTextFromSource(first));
        }

        [Theory]
        [InlineData(null, null)]
        [InlineData(null, "entry")]
        [InlineData("whole", null)]
        [InlineData("whole", "entry")]
        public void AnswersFromAPackage(string key, string entryPassword)
        {
            // Two answers are packed; reading the second at first + 1 shows both were registered
            // in files.lst order.
            string package = WritePackage(key, entryPassword, "alpha\texam\ta.hwp\ta.txt\nbeta\texam\tb.hwp\tb.txt",
                    "a.hwp", null, "a.txt", "alpha summary", "b.hwp", null, "b.txt", "beta summary");
            int first = Package.SourceCount;

            // key decrypts the whole file and entryPassword opens the zip entries; null skips that
            // layer.
            Assert.Equal(2, Package.AddSourceFromPackage(package, key, entryPassword));
            Assert.Equal("beta", Package.GetSourceName(first + 1));
            Assert.Equal(Source, Package.ExtractSourceToBuffer(first + 1));
            Assert.Equal("beta summary", Package.SummaryTextFromSource(first + 1));
        }

        [Theory]
        [InlineData("wrong", null)]
        [InlineData("whole", "wrong")]
        public void AWrongPasswordIsInvalidData(string key, string entryPassword)
        {
            string package = WritePackage("whole", "entry", "alpha\texam\ta.hwp\ta.txt", "a.hwp", null, "a.txt", "alpha summary");
            int count = Package.SourceCount;

            // A wrong whole-file key and a wrong entry password must both surface as
            // InvalidDataException.
            Assert.Throws<InvalidDataException>(() => Package.AddSourceFromPackage(package, key, entryPassword));
            // The unchanged count shows that a failed load registers nothing.
            Assert.Equal(count, Package.SourceCount);
        }

        [Fact]
        public void ABadIndexLineFailsTheLoad()
        {
            // The index line has three fields instead of four, and no summary file is packed.
            string package = WritePackage(null, null, "alpha\texam\ta.hwp", "a.hwp", null);

            // Assert.Throws matches the exact type, so the load must wrap the InvalidDataException
            // in a plain Exception.
            Exception e = Assert.Throws<Exception>(() => Package.AddSourceFromPackage(package, null, null));
            Assert.IsType<InvalidDataException>(e.InnerException);
        }

        [Fact]
        public void FindSourceIndexPicksTheAnswersWhoseSummaryIsSimilar()
        {
            string package = WritePackage("whole", null, "w3\texam\tw3.hwp\tw3.txt\nw4\texam\tw4.hwp\tw4.txt\nx4\texam\tx4.hwp\tx4.txt",
                    "w3.hwp", null, "w3.txt", "제3회 워드 표 제목", "w4.hwp", null, "w4.txt", "제4회 워드 표 제목",
                    "x4.hwp", null, "x4.txt", "제4회 엑셀 차트");
            int first = Package.SourceCount;
            Package.AddSourceFromPackage(package, "whole", null);

            // 1.0 and 0.91 against the document text, 0.44 for the third.
            Assert.Equal(new[] { first, first + 1 }, Package.FindSourceIndex("제3회 워드 표 제목 본문입니다"));
            // A text that shares nothing with any summary gives null, not an empty array.
            Assert.Null(Package.FindSourceIndex("####"));
        }
    }
}
