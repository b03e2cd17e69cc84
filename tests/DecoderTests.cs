/*
 * Tests that decode through a separate decoder process reached over a serial port. The fixture
 * starts a Python script, takes the port name from the first line the script prints and puts it in
 * the static Comm.PortName, which every decode and encode here uses; Dispose clears the port and
 * ends the process. RoundTrip looks up a part's factory, checks the code length, decodes, changes
 * one parameter, encodes again with ToString and decodes the result. The other tests check refused
 * codes, errors passed back by the decoder, and decoding with no port set.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace JetCode.Tests
{
    /// <summary>
    /// Starts the decoder stand-in (stubs/jetcode-stick.py) and points Comm at its serial end.
    /// </summary>
    public sealed class DecoderFixture : IDisposable
    {
        private readonly Process Stick;
        public readonly string PortName;

        public DecoderFixture()
        {
            // Standard output is redirected so the port name can be read from it; ReadLine waits
            // until the script prints its first line, and returns null if the script ends first.
            Stick = Process.Start(new ProcessStartInfo("python3", Path.Combine(AppContext.BaseDirectory, "jetcode-stick.py")) { RedirectStandardOutput = true });
            PortName = Stick.StandardOutput.ReadLine();
            Comm.PortName = PortName;
        }

        public void Dispose()
        {
            Comm.PortName = null;
            Stick.Kill();
            Stick.Dispose();
        }
    }

    /// <summary>
    /// One fixture, and so one decoder process, serves every class in this collection, and xUnit
    /// runs the collection's tests one after another, which matters because they share the static
    /// Comm.PortName.
    /// </summary>
    [CollectionDefinition("Decoder")]
    public class DecoderCollection : ICollectionFixture<DecoderFixture> { }

    /// <summary>
    /// For each maker, one part number of Injectors.Manufacturer: decode, change one value, encode,
    /// and decode the new code to the same values.
    /// </summary>
    [Collection("Decoder")]
    public class DecoderTests
    {
        private readonly DecoderFixture Decoder;

        public DecoderTests(DecoderFixture decoder)
        {
            Decoder = decoder;
        }

        private static void AssertValues(double[] expected, Code code)
        {
            // The counts must match, then each value is compared to four decimal places, so -1.6
            // and -1.60004 pass.
            Assert.Equal(expected.Length, code.Parameters.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.Equal(expected[i], code.Parameters[i].Value, 4);
        }

        private static void RoundTrip(string manufacturer, string part, string code, double[] expected, int changed, double value)
        {
            var factory = Injectors.Manufacturer[manufacturer][part];
            Assert.Equal(code.Length, factory.GetCodeInfo().Length);

            var decoded = factory.DecodeCode(code);
            AssertValues(expected, decoded);

            // The code and the caller's expected array are changed at the same index, so the
            // second check expects the new value there and the old ones elsewhere; for HODI, index
            // 1 goes from 0 to 51.2.
            decoded.Parameters[changed].Value = value;
            expected[changed] = value;
            AssertValues(expected, factory.DecodeCode(decoded.ToString()));
        }

        [Fact]
        public void DelphiC2I()
        {
            RoundTrip("DELPHI", "HODI", "9876543210FEDCBA", new[] { 1.6, 0, -1.6, -25.6, -2.4, -25.6, -4, -38.4, -44.8 }, 1, 51.2);
        }

        [Fact]
        public void DelphiC4I()
        {
            RoundTrip("DELPHI", "EJBR", "TRL14XA351F0P8SK0P71",
                new double[] { 0, 30, -104, 2.4, 36, -21, 30, -20, 12, 0, 5, -30, 49, 3, 10.5, -15, 3, -14, 32 }, 1, 45);
        }

        [Fact]
        public void DensoListsP01FirstAndSendsTheDeclaredOrder()
        {
            // On the wire: N = 10, then P10 = +20 down to P01 = -10, then three hidden fields.
            RoundTrip("DENSO", "89661", "8A9492908E8C7E7C7A787681828300",
                new double[] { 10, -10, -8, -6, -4, -2, 12, 14, 16, 18, 20, 1, 2, 3 }, 1, -11);
        }

        [Fact]
        public void SiemensABC6()
        {
            RoundTrip("SIEMENS", "5WS40759-A", "KCH900", new[] { 3.2, -1.2, 0.4, -0.6 }, 0, -4);
        }

        [Fact]
        public void SiemensABC9()
        {
            RoundTrip("SIEMENS", "SID807", "90R8HCK90", new[] { 9, 4.05, 0.5, -1.08, 0.8, -0.75, -1.75, 0 }, 1, 4.5);
        }

        [Fact]
        public void BoschSendsTheTypeLetter()
        {
            // Type 3 is 'D', whose step is 0.5.
            RoundTrip("BOSCH / MERCEDES", "0261206137", "TRUPAA", new[] { 0.5, -0.5, 1.0, -1.0 }, 2, 0);
        }

        [Fact]
        public void InvalidCodesAreRefused()
        {
            var c4i = Injectors.Delphi["EJBR"];
            Assert.Throws<Code.InvalidCodeException>(() => c4i.DecodeCode("U8L14XA351F0P8SK0P71"));   // checksum
            Assert.Throws<Code.InvalidCodeException>(() => c4i.DecodeCode("JNL14XA351F0P8SK0P71"));   // type 3

            var abc9 = Injectors.Siemens["SID807"];
            Assert.Throws<Code.InvalidCodeException>(() => abc9.DecodeCode("70R8HCK90"));
            Assert.Throws<Code.InvalidCodeException>(() => abc9.DecodeCode("91R8HCK90"));

            // N = 11 where the part's is 10.
            Assert.Throws<Code.InvalidCodeException>(() => Injectors.Denso["89661"].DecodeCode("8B9492908E8C7E7C7A787681828300"));
        }

        [Fact]
        public void DecoderErrorsReachTheCaller()
        {
            var factory = Injectors.Delphi["HODI"];
            Assert.Equal("INVALID CODE", Assert.Throws<Comm.ErrorMessageException>(() => factory.DecodeCode("Z876543210FEDCBA")).Message);

            // A null code string still gives a Code whose parameters can be set; encoding a value
            // of 1000 then fails in ToString with the decoder's own message.
            var code = factory.DecodeCode(null);
            code.Parameters[0].Value = 1000;
            Assert.Equal("OUT OF RANGE", Assert.Throws<Comm.ErrorMessageException>(() => code.ToString()).Message);
        }

        [Fact]
        public void NoPortIsNoDecoder()
        {
            Comm.PortName = null;
            try
            {
                Assert.Equal("No decoder", Assert.Throws<Comm.Exception>(() => Injectors.Delphi["HODI"].DecodeCode("9876543210FEDCBA")).Message);
            }
            finally
            {
                // Restores the fixture's port so later tests in the collection reach the decoder
                // again.
                Comm.PortName = Decoder.PortName;
            }
        }
    }
}
