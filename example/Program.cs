// Example: hosts AxDSCrypt and calls each of its methods. Usage: Example.exe TEXT PASSWORD FILE
using System;
using System.Reflection;
using AxDevSolutionsCryptLib;
using DevSolutionsCryptLib;

public static class Program
{
    public static void Main(string[] args)
    {
        var crypt = new AxDSCrypt();
        // Mono's AxHost has no COM and never calls AttachInterfaces, so the host's part is done here:
        // the stand-in control goes into the field that AttachInterfaces would set through GetOcx.
        typeof(AxDSCrypt).GetField("ocx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(crypt, new DSCrypt());

        crypt.Algorithm = AlgID.Rijndael;
        crypt.KeyLength = KeyLength.Bits256;
        crypt.ModeType = Mode.CBC;
        crypt.PaddingType = Padding.PKCS7;
        crypt.PasswordType = Format.String;
        crypt.EncryptInputType = Format.String;
        crypt.EncryptOutputType = Format.Base64;
        crypt.DecryptInputType = Format.Base64;
        crypt.DecryptOutputType = Format.String;
        crypt.InitialVector = "0123456789abcdef";

        object text = args[0], key = args[1], encrypted, decrypted;
        Console.WriteLine("UnlockKey: " + crypt.UnlockKey(args[1]));
        Console.WriteLine("Encrypt: " + crypt.Encrypt(ref text, ref key, out encrypted, 1) + " " + encrypted);
        Console.WriteLine("Decrypt: " + crypt.Decrypt(ref encrypted, ref key, out decrypted, 1) + " " + decrypted);
        Console.WriteLine("FileEncrypt: " + crypt.FileEncrypt(args[2], ref key, args[2] + ".enc"));
        Console.WriteLine("FileDecrypt: " + crypt.FileDecrypt(args[2] + ".enc", ref key, args[2] + ".dec"));
    }
}
