using ConnectorSATCore.BusinessLayer;
using ConnectorSATCore.EntityObjects;
using ConnectorSATCore.Example;

using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

using SATDescargaMasiva;

using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace ConnectorSATCore.Tests
{
    /// <summary>
    /// A test FIEL made at run time as SAT's is (RSA key, certificate with the RFC in
    /// x500UniqueIdentifier in DER, key as encrypted PKCS#8 DER) and its PFX, two CFDIs the RFC
    /// issued in January 2024, and SAT's stand-in serving them on 127.0.0.1, at the port of the
    /// address the test assembly's configuration gives the connector (8651 here, 8650 in the service's).
    /// </summary>
    public class SATFixture : IDisposable
    {
        public const string Rfc = "AAA010101AAA";
        public const string Password = "12345678a";
        public static readonly string[] Uuids = { "00000001-0000-4000-8000-000000000001", "00000002-0000-4000-8000-000000000002" };

        public SATFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "ConnectorSATCore.Tests." + Guid.NewGuid().ToString("N"));
            string cfdis = Directory.CreateDirectory(Path.Combine(Folder, "cfdi")).FullName;

            var random = new SecureRandom();
            var keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(random, 2048));
            AsymmetricCipherKeyPair pair = keys.GenerateKeyPair();
            var name = new X509Name(new List<DerObjectIdentifier> { X509Name.CN, X509Name.UniqueIdentifier }, new List<string> { "EMPRESA PRUEBA", Rfc });
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(pair.Public);
            Cer = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private)).GetEncoded();
            Key = EncryptedPrivateKeyInfoFactory.CreateEncryptedPrivateKeyInfo(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc,
                Password.ToCharArray(), random.GenerateSeed(8), 2048, pair.Private).GetEncoded();

            string pfx = Path.Combine(Folder, Rfc + ".pfx");
            File.WriteAllBytes(pfx, new CLS_SATWS_Peticiones(pfx, Password).CerKey2Pfx(Cer, Key, Password));
            Certificate = new Certificate(pfx, Password);

            for (int i = 0; i < Uuids.Length; i++)
            {
                File.WriteAllText(Path.Combine(cfdis, Uuids[i] + ".xml"), string.Format(
                    "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" Version=\"4.0\" Fecha=\"2024-01-1{0}T10:00:00\" Total=\"116.00\" TipoDeComprobante=\"I\">"
                    + "<cfdi:Emisor Rfc=\"{1}\" Nombre=\"EMPRESA PRUEBA\"/><cfdi:Receptor Rfc=\"XAXX010101000\" Nombre=\"PUBLICO EN GENERAL\"/>"
                    + "<cfdi:Complemento><tfd:TimbreFiscalDigital UUID=\"{2}\" FechaTimbrado=\"2024-01-1{0}T10:01:00\" RfcProvCertif=\"SAT970701NN3\"/></cfdi:Complemento></cfdi:Comprobante>",
                    i + 1, Rfc, Uuids[i]));
            }
            // Read from the file, as the connector reads it: on Mono, once System.Web is used (by
            // another test of the process) ConfigurationManager.GetSection reads the web configuration.
            var connector = (ClientSettingsSection)ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("applicationSettings/ConnectorSATCore.Properties.Settings");
            Server = new CLS_SATDescargaMasiva(new Uri(connector.Settings.Get("AutenticacionUrl").Value.ValueXml.InnerText).Port, cfdis, TimeSpan.Zero);
            Server.Start();
        }

        public string Folder { get; }
        public byte[] Cer { get; }
        public byte[] Key { get; }
        public Certificate Certificate { get; }
        public CLS_SATDescargaMasiva Server { get; }

        /// <summary>
        /// A request for the CFDIs the FIEL's RFC issued in January 2024.
        /// </summary>
        public CLS_Solicitud Solicitud(string rfcSolicitante = Rfc)
        {
            return new CLS_Solicitud { RFCSolicitante = rfcSolicitante, RFCEmisor = Rfc, FechaInicial = new DateTime(2024, 1, 1), FechaFinal = new DateTime(2024, 1, 31, 23, 59, 59) };
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
