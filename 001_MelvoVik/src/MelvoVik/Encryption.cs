using System;
using System.IO;
using System.Security.Cryptography;

namespace MelvoVik
{
    /// <summary>
    /// 암호화된 패키지 파일 전체를 비밀번호로 복호화하여 읽기/탐색 가능한 스트림으로 내줍니다.
    /// Package.cs reads the result as a zip.
    ///
    /// File format (all of the input stream, from its current position to its end):
    ///   bytes 0..15   salt (16 bytes, random)
    ///   bytes 16..31  IV (16 bytes, random)
    ///   bytes 32..    AES-256-CBC ciphertext of the plain package (a zip file), PKCS7 padding
    /// The 32-byte key is Rfc2898DeriveBytes (PBKDF2, HMAC-SHA1) of the password (UTF-8) with the
    /// salt and 10000 iterations.
    /// A wrong password or a damaged file gives InvalidDataException, as a package that can't be
    /// read does.
    /// </summary>
    public class Encryption : MemoryStream
    {
        public const int SaltSize = 16;
        public const int IVSize = 16;
        public const int KeySize = 32;
        public const int Iterations = 10000;

        public Encryption(Stream input, string password)
            : base(Decrypt(input, password), false)
        {
        }

        private static byte[] Decrypt(Stream input, string password)
        {
            MemoryStream file = new MemoryStream();
            input.CopyTo(file);
            byte[] data = file.GetBuffer();
            int length = (int)file.Length;

            if (length < SaltSize + IVSize)
            {
                throw new InvalidDataException("암호화된 패키지의 머리가 잘렸습니다.");
            }

            byte[] salt = new byte[SaltSize];
            byte[] iv = new byte[IVSize];
            Array.Copy(data, 0, salt, 0, SaltSize);
            Array.Copy(data, SaltSize, iv, 0, IVSize);

            try
            {
                using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, Iterations))
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    aes.Key = kdf.GetBytes(KeySize);
                    aes.IV = iv;

                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        return decryptor.TransformFinalBlock(data, SaltSize + IVSize, length - SaltSize - IVSize);
                    }
                }
            }
            catch (CryptographicException e)
            {
                throw new InvalidDataException("비밀번호가 잘못 되었거나 파일이 손상되었습니다.", e);
            }
        }
    }
}
