/*
 * Checks that a new AxDSCrypt with no control attached throws InvalidActiveXStateException for
 * both a property set and a method call, and that its ToString names the kind of access and the
 * member.
 */
using System.Windows.Forms;
using AxDevSolutionsCryptLib;
using DevSolutionsCryptLib;
using Xunit;

public class AxDSCryptTests
{
    [Fact]
    public void MembersThrowNamingThemselvesUntilTheControlIsAttached()
    {
        var crypt = new AxDSCrypt();
        var set = Assert.Throws<AxHost.InvalidActiveXStateException>(() => crypt.Algorithm = AlgID.DES);
        Assert.Equal("PropertySet:Algorithm", set.ToString());
        object key = "secret";
        var call = Assert.Throws<AxHost.InvalidActiveXStateException>(() => crypt.FileEncrypt("a", ref key, "b"));
        Assert.Equal("Invoke:FileEncrypt", call.ToString());
    }
}
