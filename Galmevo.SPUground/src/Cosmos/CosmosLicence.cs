using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Cosmos.XApi;
using DeviceId;
using Newtonsoft.Json;

namespace Galmevo.SPUground.Cosmos
{
    /// <summary>
    /// A licence the licence server issued to one installation: its fields as the server wrote and
    /// signed them, and the signature. It is checked against the certificate this program is signed
    /// with, this machine, the program's application codes and the date.
    /// </summary>
    public class CosmosLicence
    {
        private string _License;

        public CosmosLicence()
        {
        }

        public CosmosLicence(DesktopInstallationLicense licence)
        {
            License = licence.License;
            Signature = licence.Signature;
        }

        /// <summary>The licence's fields (JSON) as the server signed them; LicenseDetails reads them.</summary>
        public string License
        {
            get { return _License; }
            set
            {
                _License = value;
                LicenseDetails = string.IsNullOrEmpty(value) ? null : JsonConvert.DeserializeObject<CosmosLicenceDetails>(value);
            }
        }

        /// <summary>The server's signature of License (base64, RSA with SHA-256).</summary>
        public string Signature { get; set; }

        [JsonIgnore]
        public CosmosLicenceDetails LicenseDetails { get; private set; }

        /// <summary>
        /// False when the signature is missing or does not match License; throws
        /// InvalidOperationException when this program carries no certificate to check it with.
        /// </summary>
        public bool SignatureValid()
        {
            byte[] signature;
            try
            {
                signature = Convert.FromBase64String(Signature ?? "");
            }
            catch (FormatException)
            {
                return false;
            }
            if (signature.Length == 0 || string.IsNullOrEmpty(License))
                return false;

            X509Certificate2 certificate = SigningCertificate()
                ?? throw new InvalidOperationException("This program is not signed, so it has no certificate to check a licence with.");
            using (RSA key = certificate.GetRSAPublicKey())
                return key != null && key.VerifyData(Encoding.UTF8.GetBytes(License), signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        /// <summary>
        /// status: 0 valid, 1 issued to another machine, 2 for an application not among appCodes,
        /// 3 expired.
        /// </summary>
        public bool LicenceValid(out int status, string[] appCodes)
        {
            if (LicenseDetails == null || LicenseDetails.ComputerHash != GetDeviceID())
                status = 1;
            else if (Array.IndexOf(appCodes, LicenseDetails.ApplicationCode) < 0)
                status = 2;
            else if (LicenseDetails.ExpiryDate < DateTime.UtcNow)
                status = 3;
            else
                status = 0;
            return status == 0;
        }

        /// <summary>This machine's identity, as a licence's ComputerHash names it.</summary>
        public static string GetDeviceID()
        {
            return new DeviceIdBuilder().AddMachineName().AddMacAddress(true, true).ToString();
        }

        public static string GetVersion()
        {
            return typeof(CosmosLicence).Assembly.GetName().Version.ToString();
        }

        /// <summary>The thumbprint of the certificate licences are checked with; null when this program is not signed.</summary>
        public static string GetThumbprint()
        {
            return SigningCertificate()?.Thumbprint;
        }

        private static X509Certificate2 SigningCertificate()
        {
            try
            {
                return new X509Certificate2(X509Certificate.CreateFromSignedFile(typeof(CosmosLicence).Assembly.Location));
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
