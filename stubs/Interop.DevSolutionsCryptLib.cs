// Stand-in for the ActiveX control's type library (this machine has no COM): the types and
// members that AxDSCrypt uses, nothing more.
namespace DevSolutionsCryptLib
{
    /// <summary>
    /// Enums and the IDSCrypt interface that DSCrypt implements. Padding and Mode values match
    /// .NET's PaddingMode and CipherMode, and AlgID names feed SymmetricAlgorithm.Create.
    /// </summary>
    public enum AlgID { Rijndael, DES, TripleDES }

    public enum Format { Binary, String, Hex, Base64 }

    public enum Padding { None = 1, PKCS7 = 2, Zeros = 3 }

    public enum Mode { CBC = 1, ECB = 2, CFB = 4 }

    public enum KeyLength { Bits64 = 64, Bits128 = 128, Bits192 = 192, Bits256 = 256 }

    public enum BlockLength { Bits128 = 128, Bits192 = 192, Bits256 = 256 }

    public interface IDSCrypt
    {
        AlgID Algorithm { set; }
        Format PasswordType { set; }
        Padding PaddingType { set; }
        Mode ModeType { set; }
        KeyLength KeyLength { set; }
        BlockLength BlockLength { set; }
        Format EncryptInputType { set; }
        Format EncryptOutputType { set; }
        Format DecryptInputType { set; }
        Format DecryptOutputType { set; }
        object InitialVector { set; }
        int UnlockKey(string strKey);
        int FileDecrypt(string bstrSouceFilePath, ref object vaKey, string bstrDestinationFilePath);
        int FileEncrypt(string bstrSouceFilePath, ref object vaKey, string bstrDestinationFilePath);
        int Decrypt(ref object vaSourceData, ref object vaSecretKey, out object vaOutputData, int endStream);
        int Encrypt(ref object vaSourceData, ref object vaSecretKey, out object vaOutputData, int endStream);
    }
}
