/*
 * Exercises the network library through its public types. The Https constructors must throw
 * LicenseException, so the other facts build HttpsEngine directly. The error fact checks that each
 * exception type turns its numeric code into text, falling back to a base class's codes or to
 * "Error N." for an unknown code. The Config fact sets settings with "name=value" and reads them
 * back by bare name. The RSA theory makes keys with the openssl command line in a temp directory
 * and checks the parsed modulus against openssl's own.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using nsoftware.core;
using nsoftware.core.j2cs;
using nsoftware.IPWorksSSL;
using Xunit;

// The network library as one assembly. Behind the licence check the engine is
// built the way the Https constructor builds it.
public class NetworkTests
{
    /// <summary>
    /// GetMessage returns the library's string type, so JString.ToString is needed before comparing
    /// with a .NET string.
    /// </summary>
    static string Text(CoreException error)
    {
        return JString.ToString(error.GetMessage());
    }

    [Fact]
    public void HttpsRefusesWithoutALicence()
    {
        Assert.Throws<LicenseException>(() => new Https());
        Assert.Throws<LicenseException>(() => new Https("any runtime licence"));
    }

    [Fact]
    public void ErrorsGiveTheTextOfTheirCode()
    {
        // The engine is built without any licence check, taking null and a plain object, which is
        // enough for the calls made here.
        HttpsEngine engine = new HttpsEngine(null, new object());
        // A new engine holds no cookies, so index 0 is already out of range.
        Assert.Equal("Invalid cookie index.", Text(Assert.Throws<HttpException>(() => engine.GetCookieName(0))));
        // '!' is outside the base64 alphabet, so decoding fails.
        Assert.Equal("Error decoding.", Text(Assert.Throws<CodecException>(() => TextConvert.FromBase64(new byte[] { (byte)'!' }))));
        Assert.Equal("The certificate could not be found.", Text(new CertificateError(10272)));
        Assert.Equal("No certificate selected.  Please select a certificate first.", Text(new CertificateSelectionError(10144, null)));
        // CertificateSelectionError has its own text for 10144 and takes 10272's text from
        // CertificateError.
        Assert.Equal("The certificate could not be found.", Text(new CertificateSelectionError(10272, null)));   // the base class's code
        Assert.Equal("Request queue is full.", Text(new RequestQueueException(131)));
        Assert.Equal("Not connected.", Text(new TransportException(1117)));
        Assert.Equal("Timeout.", Text(new HttpException(201)));       // a transport code through the base
        // A code with no known text comes back as "Error " followed by the number.
        Assert.Equal("Error 154.", Text(new HttpException(154)));     // a code with no text
        Assert.Equal("Proxy refused.", Text(new HttpException(151, JString.ValueOf("Proxy refused."))));   // a text given
    }

    [Fact]
    public void ConfigWritesAndReadsTheTransportSettings()
    {
        HttpsEngine engine = new HttpsEngine(null, new object());
        // Reading before any write shows the default, 2048.
        Assert.Equal("2048", JString.ToString(engine.Config(JString.ValueOf("MaxLineLength"))));
        engine.Config(JString.ValueOf("MaxLineLength=100"));
        // The lower-case name finds the value just set, so setting names are matched without
        // regard to case.
        Assert.Equal("100", JString.ToString(engine.Config(JString.ValueOf("maxlinelength"))));
        engine.Config(JString.ValueOf("AbsoluteTimeout=true"));
        // Booleans read back as "True" and "False", whatever case was written.
        Assert.Equal("True", JString.ToString(engine.Config(JString.ValueOf("AbsoluteTimeout"))));
        engine.Config(JString.ValueOf("GuiAvailable=false"));
        Assert.Equal("False", JString.ToString(engine.Config(JString.ValueOf("GuiAvailable"))));
        // A name the engine does not know throws CoreException rather than returning empty.
        Assert.Throws<CoreException>(() => engine.Config(JString.ValueOf("NoSuchSetting")));
    }

    static string OpenSsl(string arguments, string directory)
    {
        // The working directory lets the key file be named without a path; output is read fully
        // before waiting, and a non-zero exit fails the test.
        ProcessStartInfo start = new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = directory };
        using (Process openssl = Process.Start(start))
        {
            string output = openssl.StandardOutput.ReadToEnd();
            openssl.WaitForExit();
            Assert.Equal(0, openssl.ExitCode);
            return output;
        }
    }

    [Theory]
    [InlineData("", null)]
    [InlineData("-des3 -passout pass:secret", "secret")]
    public void PemRsaKeysParseToTheirModulus(string encryption, string password)
    {
        string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        // -traditional writes the PKCS#1 RSA PRIVATE KEY form; in the second case -des3 encrypts
        // it, so ParseRsaPrivateKey must decrypt with the password.
        OpenSsl("genrsa -traditional " + encryption + " -out key.pem 1024", directory);
        // openssl prints "Modulus=" followed by upper-case hex, which is what BitConverter gives
        // once its dashes are removed.
        string modulus = OpenSsl("rsa -in key.pem -modulus -noout" + (password != null ? " -passin pass:" + password : ""), directory).Trim();
        byte[] pem = File.ReadAllBytes(Path.Combine(directory, "key.pem"));

        RsaKeyComponents key = CryptoProvider.ParseRsaPrivateKey(pem, password);
        Assert.Equal(modulus, "Modulus=" + BitConverter.ToString(key.Modulus).Replace("-", ""));
        // genrsa uses 65537 as the public exponent unless told otherwise.
        Assert.Equal(65537u, key.PublicExponent);
    }
}
