// Stand-in for the ActiveX control (this machine has no COM): does the cipher work with
// System.Security.Cryptography. Every method returns 0 on success and 1 on failure.
namespace DevSolutionsCryptLib
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Does symmetric encryption with System.Security.Cryptography from settings stored by
    /// write-only setters. Encrypt and Decrypt share one CryptoStream that stays open across calls
    /// until a call passes a non-zero endStream. Each call returns what the stream wrote during
    /// that call, then clears the buffer. A call in the other direction drops the open stream, so
    /// the key counts only on the call that opens a stream. The file methods transform a whole file
    /// in one pass. Open takes the first KeyLength/8 bytes of the SHA-256 of the password as the
    /// key, and decodes InitialVector with PasswordType or uses zeros. Any exception during a
    /// transform gives 1, and UnlockKey gives 1 too.
    /// </summary>
    public class DSCrypt : IDSCrypt
    {
        private AlgID algorithm = AlgID.Rijndael;
        private KeyLength keyLength = KeyLength.Bits256;
        private BlockLength blockLength = BlockLength.Bits128;
        private Mode modeType = Mode.CBC;
        private Padding paddingType = Padding.PKCS7;
        private Format passwordType, encryptInputType, encryptOutputType, decryptInputType, decryptOutputType;
        private object initialVector;

        // The Encrypt or Decrypt stream in progress (endStream 0), and what it has written.
        private CryptoStream stream;
        private MemoryStream streamOutput;
        private bool streamEncrypts;

        public AlgID Algorithm { set { this.algorithm = value; } }
        public Format PasswordType { set { this.passwordType = value; } }
        public Padding PaddingType { set { this.paddingType = value; } }
        public Mode ModeType { set { this.modeType = value; } }
        public KeyLength KeyLength { set { this.keyLength = value; } }
        public BlockLength BlockLength { set { this.blockLength = value; } }
        public Format EncryptInputType { set { this.encryptInputType = value; } }
        public Format EncryptOutputType { set { this.encryptOutputType = value; } }
        public Format DecryptInputType { set { this.decryptInputType = value; } }
        public Format DecryptOutputType { set { this.decryptOutputType = value; } }
        public object InitialVector { set { this.initialVector = value; } }

        /// <summary>
        /// There is no licence service here: every key is refused.
        /// </summary>
        public int UnlockKey(string strKey)
        {
            return 1;
        }

        public int FileDecrypt(string bstrSouceFilePath, ref object vaKey, string bstrDestinationFilePath)
        {
            return this.TransformFile(false, bstrSouceFilePath, vaKey, bstrDestinationFilePath);
        }

        public int FileEncrypt(string bstrSouceFilePath, ref object vaKey, string bstrDestinationFilePath)
        {
            return this.TransformFile(true, bstrSouceFilePath, vaKey, bstrDestinationFilePath);
        }

        public int Decrypt(ref object vaSourceData, ref object vaSecretKey, out object vaOutputData, int endStream)
        {
            return this.Transform(false, vaSourceData, vaSecretKey, this.decryptInputType, this.decryptOutputType, out vaOutputData, endStream);
        }

        public int Encrypt(ref object vaSourceData, ref object vaSecretKey, out object vaOutputData, int endStream)
        {
            return this.Transform(true, vaSourceData, vaSecretKey, this.encryptInputType, this.encryptOutputType, out vaOutputData, endStream);
        }

        private int TransformFile(bool encrypt, string source, object key, string destination)
        {
            try
            {
                byte[] data = File.ReadAllBytes(source);
                MemoryStream output = new MemoryStream();
                CryptoStream cipher = this.Open(encrypt, key, output);
                cipher.Write(data, 0, data.Length);
                cipher.FlushFinalBlock();
                File.WriteAllBytes(destination, output.ToArray());
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Gives back what the stream has of whole blocks; a non-zero endStream ends the stream.
        /// </summary>
        private int Transform(bool encrypt, object source, object key, Format inputType, Format outputType, out object output, int endStream)
        {
            output = null;
            try
            {
                if ((this.stream == null) || (this.streamEncrypts != encrypt))
                {
                    this.streamOutput = new MemoryStream();
                    this.stream = this.Open(encrypt, key, this.streamOutput);
                    this.streamEncrypts = encrypt;
                }
                byte[] data = ToBytes(source, inputType);
                this.stream.Write(data, 0, data.Length);
                if (endStream != 0)
                {
                    this.stream.FlushFinalBlock();
                    this.stream = null;
                }
                output = FromBytes(this.streamOutput.ToArray(), outputType);
                this.streamOutput.SetLength(0);
                return 0;
            }
            catch (Exception)
            {
                this.stream = null;
                return 1;
            }
        }

        /// <summary>
        /// The key is made into KeyLength bits by SHA-256; the IV defaults to zeros.
        /// </summary>
        private CryptoStream Open(bool encrypt, object key, Stream output)
        {
            SymmetricAlgorithm cipher = SymmetricAlgorithm.Create(this.algorithm.ToString());
            if (this.algorithm == AlgID.Rijndael)
            {
                cipher.BlockSize = (int)this.blockLength;
            }
            cipher.Mode = (CipherMode)this.modeType;
            cipher.Padding = (PaddingMode)this.paddingType;
            byte[] hash = SHA256.Create().ComputeHash(ToBytes(key, this.passwordType));
            byte[] keyBytes = new byte[(int)this.keyLength / 8];
            Array.Copy(hash, keyBytes, keyBytes.Length);
            cipher.Key = keyBytes;
            cipher.IV = (this.initialVector == null) ? new byte[cipher.BlockSize / 8] : ToBytes(this.initialVector, this.passwordType);
            return new CryptoStream(output, encrypt ? cipher.CreateEncryptor() : cipher.CreateDecryptor(), CryptoStreamMode.Write);
        }

        private static byte[] ToBytes(object value, Format format)
        {
            switch (format)
            {
                case Format.String:
                    return Encoding.UTF8.GetBytes((string)value);
                case Format.Hex:
                    string hex = (string)value;
                    byte[] bytes = new byte[hex.Length / 2];
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
                    }
                    return bytes;
                case Format.Base64:
                    return Convert.FromBase64String((string)value);
                default:
                    return (byte[])value;
            }
        }

        private static object FromBytes(byte[] bytes, Format format)
        {
            switch (format)
            {
                case Format.String:
                    return Encoding.UTF8.GetString(bytes);
                case Format.Hex:
                    return BitConverter.ToString(bytes).Replace("-", "");
                case Format.Base64:
                    return Convert.ToBase64String(bytes);
                default:
                    return bytes;
            }
        }
    }
}
