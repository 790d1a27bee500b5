/*
 * Runs an AxDSCrypt whose control field is filled by reflection with a DSCrypt. It covers text,
 * chunked streams, files, the UnlockKey refusal and how the settings choose the cipher. Format
 * settings left unset default to Binary, so byte arrays pass straight through as keys and data.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using AxDevSolutionsCryptLib;
using DevSolutionsCryptLib;
using Xunit;

public class DSCryptTests
{
    // Does the host's part that Mono's AxHost can't: AttachInterfaces would set ocx through GetOcx.
    private static AxDSCrypt Attached()
    {
        var crypt = new AxDSCrypt();
        typeof(AxDSCrypt).GetField("ocx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(crypt, new DSCrypt());
        return crypt;
    }

    [Fact]
    public void TextEncryptsToBase64AndDecryptsBack()
    {
        var crypt = Attached();
        crypt.PasswordType = Format.String;
        crypt.EncryptInputType = Format.String;
        crypt.EncryptOutputType = Format.Base64;
        crypt.DecryptInputType = Format.Base64;
        crypt.DecryptOutputType = Format.String;
        object text = "attack at dawn", key = "secret", encrypted, decrypted;
        Assert.Equal(0, crypt.Encrypt(ref text, ref key, out encrypted, 1));
        Assert.NotEqual(text, encrypted);
        Assert.Equal(0, crypt.Decrypt(ref encrypted, ref key, out decrypted, 1));
        Assert.Equal("attack at dawn", decrypted);
    }

    [Fact]
    public void ChunksGiveTheSameBytesAsOneCall()
    {
        var crypt = Attached();
        // With the default settings this is Rijndael with 128-bit blocks and a 256-bit key, in CBC
        // mode with PKCS7 and a zero IV, so the 40 bytes encrypt to 48. The chunk outputs can
        // split at a block boundary rather than at 20 bytes, so only the joined output is
        // compared.
        object data = Enumerable.Range(0, 40).Select(i => (byte)i).ToArray(), key = new byte[] { 7 }, whole, first, second;
        Assert.Equal(0, crypt.Encrypt(ref data, ref key, out whole, 1));
        object head = ((byte[])data).Take(20).ToArray(), tail = ((byte[])data).Skip(20).ToArray();
        Assert.Equal(0, crypt.Encrypt(ref head, ref key, out first, 0));
        Assert.Equal(0, crypt.Encrypt(ref tail, ref key, out second, 1));
        Assert.Equal((byte[])whole, ((byte[])first).Concat((byte[])second).ToArray());

        object cipherHead = ((byte[])whole).Take(32).ToArray(), cipherTail = ((byte[])whole).Skip(32).ToArray();
        Assert.Equal(0, crypt.Decrypt(ref cipherHead, ref key, out first, 0));
        Assert.Equal(0, crypt.Decrypt(ref cipherTail, ref key, out second, 1));
        Assert.Equal((byte[])data, ((byte[])first).Concat((byte[])second).ToArray());
    }

    [Fact]
    public void FileEncryptsAndDecryptsBack()
    {
        var crypt = Attached();
        crypt.PasswordType = Format.String;
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "file contents");
        object key = "secret";
        Assert.Equal(0, crypt.FileEncrypt(path, ref key, path + ".enc"));
        Assert.NotEqual(File.ReadAllBytes(path), File.ReadAllBytes(path + ".enc"));
        Assert.Equal(0, crypt.FileDecrypt(path + ".enc", ref key, path + ".dec"));
        Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(path + ".dec"));
        // A missing source makes File.ReadAllBytes throw inside TransformFile, which turns the
        // exception into 1.
        Assert.NotEqual(0, crypt.FileEncrypt(path + ".missing", ref key, path + ".out"));
    }

    [Fact]
    public void UnlockKeyIsRefused()
    {
        Assert.NotEqual(0, Attached().UnlockKey("any key"));
    }

    [Fact]
    public void SettingsChooseTheCipher()
    {
        var crypt = Attached();
        crypt.Algorithm = AlgID.DES;
        crypt.ModeType = Mode.ECB;
        crypt.EncryptOutputType = Format.Hex;
        object data = new byte[16], key = new byte[] { 7 }, encrypted;
        // DES under the default 256-bit KeyLength gets a 32-byte key, which DES rejects, so
        // Encrypt fails; Bits64 gives the 8 bytes DES accepts.
        Assert.NotEqual(0, crypt.Encrypt(ref data, ref key, out encrypted, 1));
        crypt.KeyLength = KeyLength.Bits64;
        Assert.Equal(0, crypt.Encrypt(ref data, ref key, out encrypted, 1));
        string hex = (string)encrypted;
        // DES has 8-byte blocks, so 16 zero bytes plus a full PKCS7 padding block make 24 bytes,
        // which is 48 hex digits. In ECB the two equal plaintext blocks encrypt to the same 16
        // digits.
        Assert.Equal(48, hex.Length);
        Assert.Equal(hex.Substring(0, 16), hex.Substring(16, 16));
    }

    [Fact]
    public void WrongInitialVectorOrKeyFails()
    {
        var crypt = Attached();
        object data = new byte[16], key = new byte[] { 7 }, otherKey = new byte[] { 8 }, encrypted, decrypted;
        crypt.InitialVector = new byte[8];
        // An 8-byte IV does not fit Rijndael's 16-byte block, so setting cipher.IV in Open throws
        // and Encrypt returns 1.
        Assert.NotEqual(0, crypt.Encrypt(ref data, ref key, out encrypted, 1));
        crypt.InitialVector = new byte[16];
        Assert.Equal(0, crypt.Encrypt(ref data, ref key, out encrypted, 1));
        // Decrypting with the other key here gives bytes whose PKCS7 padding is invalid, so
        // FlushFinalBlock throws and Decrypt returns 1.
        Assert.NotEqual(0, crypt.Decrypt(ref encrypted, ref otherKey, out decrypted, 1));
    }
}
