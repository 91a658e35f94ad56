/*
 * Holds a certificate and an encrypted private key as bytes, together with the key password and an
 * RFC, and builds a PKCS#12 (PFX) bundle from them with BouncyCastle. The pair can be written to,
 * read back from and deleted from a per-project folder under the system temp path, with file names
 * derived from the RFC. The nested PFX class does the same for the bundle, guarded by one lock
 * shared by all its instances. Dispose on either class deletes its files and clears the bytes,
 * password and RFC.
 */
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;

namespace ConnectorSATCore.EntityObjects
{
    public class CLS_FIEL_Info : IDisposable
    {
        /// <summary>
        /// The numeric values, not the names, go into temp file names. For example, RFC "ABC" gives
        /// abcx94.tmp for the certificate and abcx95.tmp for the key.
        /// </summary>
        public enum eFileType
        {
            CER = 94,
            KEY = 95,
            PFX = 96
        }

        /// <summary>
        /// Path.GetTempPath() already ends with a separator, so the project code is appended to
        /// "NASATMP" to form one folder name, which is created on first use. An empty ProyectId
        /// uses CONFIG.ProjectCode.
        /// </summary>
        protected static String GetTempPath(string ProyectId = "")
        {
            var tempPath = String.Format("{0}NASATMP{1}", Path.GetTempPath(), string.IsNullOrWhiteSpace(ProyectId) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode : ProyectId);

            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }

            return tempPath;
        }

        /// <summary>
        /// The path depends only on RFC and the project code. With an empty RFC the name is just
        /// "x94.tmp", which is shared by every instance without an RFC.
        /// </summary>
        private String GetCerFilePath()
        {
            return Path.Combine(GetTempPath(), String.Format("{0}x{1}.tmp", this.RFC.Trim().ToLower(), (int)eFileType.CER));
        }

        private String GetKeyFilePath()
        {
            return Path.Combine(GetTempPath(), String.Format("{0}x{1}.tmp", this.RFC.Trim().ToLower(), (int)eFileType.KEY));
        }

        /// <summary>
        /// Writes DataCer and then DataKey, marks each as Temporary, and records both paths only
        /// after both writes succeed. On any failure, including a null byte array, it deletes
        /// whatever was written, blanks both paths and throws a new exception carrying only the
        /// message.
        /// </summary>
        public void SaveToDisk()
        {
            string DingCer = string.Empty;
            string Dkey = string.Empty;
            try
            {
                #region Archivo .cer
                DingCer = this.GetCerFilePath();
                using (FileStream fs_DDCer = new FileStream(DingCer, FileMode.Create, FileAccess.Write))
                {
                    fs_DDCer.Write(this.DataCer, 0, this.DataCer.Length);
                    fs_DDCer.Flush();
                    fs_DDCer.Close();
                }

                FileInfo fi_cer = new FileInfo(DingCer);
                fi_cer.Attributes = FileAttributes.Temporary;
                #endregion

                #region Archivo .key
                Dkey = this.GetKeyFilePath();
                using (FileStream fs_DDkey = new FileStream(Dkey, FileMode.Create, FileAccess.Write))
                {
                    fs_DDkey.Write(this.DataKey, 0, this.DataKey.Length);
                    fs_DDkey.Flush();
                    fs_DDkey.Close();
                }

                FileInfo fi_key = new FileInfo(Dkey);
                fi_key.Attributes = FileAttributes.Temporary;
                #endregion

                this.CerFilePath = DingCer;
                this.KeyFilePath = Dkey;
            }
            catch (Exception ex)
            {
                try
                {
                    if (!String.IsNullOrWhiteSpace(DingCer))
                    {
                        File.Delete(DingCer);
                    }
                }
                catch
                {
                }
                try
                {
                    if (!String.IsNullOrWhiteSpace(Dkey))
                    {
                        File.Delete(Dkey);
                    }
                }
                catch
                {
                }

                this.CerFilePath = String.Empty;
                this.KeyFilePath = String.Empty;

                throw new Exception("SaveToDisk: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads from the paths derived from the current RFC, so it finds only what SaveToDisk
        /// wrote for the same RFC and project code. Any failure, such as a missing file, clears
        /// both byte arrays and returns false instead of throwing. The paths are left unchanged in
        /// that case.
        /// </summary>
        public bool ReadFromDisk()
        {
            try
            {
                #region Archivo .cer
                var fileCer = this.GetCerFilePath();
                using (FileStream fsCer_Salida = new FileStream(fileCer, FileMode.Open, FileAccess.Read))
                {
                    Int32 bytesLeidos = Convert.ToInt32(fsCer_Salida.Length);
                    byte[] myStringBytes = new byte[bytesLeidos];
                    bytesLeidos = fsCer_Salida.Read(myStringBytes, 0, bytesLeidos);
                    fsCer_Salida.Close();
                    this.DataCer = myStringBytes;
                }
                #endregion

                #region Archivo .key
                var fileKey = this.GetKeyFilePath();
                using (FileStream fsKey_Salida = new FileStream(fileKey, FileMode.Open, FileAccess.Read))
                {
                    Int32 bytesLeidos = Convert.ToInt32(fsKey_Salida.Length);
                    byte[] myStringBytes = new byte[bytesLeidos];
                    bytesLeidos = fsKey_Salida.Read(myStringBytes, 0, bytesLeidos);
                    fsKey_Salida.Close();
                    this.DataKey = myStringBytes;
                }
                #endregion

                this.CerFilePath = fileCer;
                this.KeyFilePath = fileKey;
                return true;
            }
            catch (Exception ex)
            {
                this.DataCer = null;
                this.DataKey = null;
                return false;
            }
        }

        /// <summary>
        /// Deletes by the derived paths rather than by CerFilePath and KeyFilePath, so it also
        /// removes files written by another instance with the same RFC. Each delete is tried
        /// separately and errors are ignored.
        /// </summary>
        public void DeleteFromDisk()
        {
            try
            {
                var fileCer = this.GetCerFilePath();
                if (!String.IsNullOrWhiteSpace(fileCer))
                {
                    File.Delete(fileCer);
                }
            }
            catch
            {
            }
            try
            {
                var fileKey = this.GetKeyFilePath();
                if (!String.IsNullOrWhiteSpace(fileKey))
                {
                    File.Delete(fileKey);
                }
            }
            catch
            {
            }

            this.CerFilePath = String.Empty;
            this.KeyFilePath = String.Empty;
        }

        /// <summary>
        /// Returns null when either byte array is null or empty or the password is blank, and also
        /// when any step throws, after tracing the message. The certificate is loaded by .NET with
        /// an ephemeral key set, the key is decrypted with Password as an encrypted private-key
        /// structure, and the certificate is converted to a BouncyCastle certificate for the store.
        /// </summary>
        public CLS_FIEL_Info.PFX GetPfx()
        {
            try
            {
                if (this.DataCer == null || this.DataCer.Length == 0 ||
                    this.DataKey == null || this.DataKey.Length == 0 ||
                    String.IsNullOrWhiteSpace(this.Password)) { return null; }

                byte[] arrPfx = null;

                X509Certificate2 xCert = null;
                xCert = new X509Certificate2(this.DataCer, (string)null, X509KeyStorageFlags.EphemeralKeySet);

                var myKey = Org.BouncyCastle.Security.PrivateKeyFactory.DecryptKey(this.Password.ToCharArray(), new MemoryStream(this.DataKey));

                Org.BouncyCastle.X509.X509Certificate msoCert = new Org.BouncyCastle.X509.X509Certificate(Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(xCert).CertificateStructure);

                // The chain holds only this one certificate, and the key entry is stored under an
                // empty alias.
                X509CertificateEntry[] chain = new X509CertificateEntry[1];
                chain[0] = new X509CertificateEntry(msoCert);
                Pkcs12Store store = new Pkcs12Store();
                store.SetKeyEntry("", new AsymmetricKeyEntry(myKey), chain);
                using (MemoryStream ms = new MemoryStream())
                {
                    // The store is protected with the same Password used to decrypt the key, and
                    // the returned PFX carries that password.
                    store.Save(ms, this.Password.ToCharArray(), new SecureRandom());
                    arrPfx = ms.ToArray();
                }

                return new PFX()
                {
                    DataPfx = Pkcs12Utilities.ConvertToDefiniteLength(arrPfx, this.Password.ToCharArray()),
                    Password = this.Password,
                    RFC = this.RFC,
                    NotBefore = xCert.NotBefore,
                    NotAfter = xCert.NotAfter
                };
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return null;
            }
        }
        #region IDisposable Support
        /// <summary>
        /// Makes cleanup run once; later Dispose calls do nothing.
        /// </summary>
        private bool disposedValue;
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                this.DeleteFromDisk();
                this.DataCer = null;
                this.DataKey = null;
                this.CerFilePath = String.Empty;
                this.KeyFilePath = String.Empty;
                this.RFC = String.Empty;
                this.Password = String.Empty;
                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Propiedades
        public byte[] DataCer { get; set; }
        public byte[] DataKey { get; set; }
        public String Password { get; set; }
        private String m_RFC;
        /// <summary>
        /// Stored trimmed and upper-case, with null or whitespace turned into an empty string, so
        /// the getter never returns null and file names built from it stay stable.
        /// </summary>
        public String RFC
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(this.m_RFC)) { return this.m_RFC.Trim().ToUpper(); }
                return String.Empty;
            }
            set
            {
                this.m_RFC = String.IsNullOrWhiteSpace(value) ? string.Empty : value.Trim().ToUpper();
            }
        }
        /// <summary>
        /// Private setters mean that only SaveToDisk, ReadFromDisk, DeleteFromDisk and Dispose
        /// change these paths.
        /// </summary>
        public String CerFilePath { get; private set; }
        public String KeyFilePath { get; private set; }
        #endregion

        /// <summary>
        /// Holds the PFX bytes with their password, RFC and validity range. Its file methods mirror
        /// the outer class, but each file step runs inside the shared static lock.
        /// </summary>
        public class PFX : IDisposable
        {
            #region Miembros Privados
            /// <summary>
            /// Static, so writes, reads and deletes by every PFX instance in the process wait on
            /// this single lock.
            /// </summary>
            private static readonly object LockObject = new object();
            #endregion

            #region Miembros Privados
            /// <summary>
            /// Also normalizes the RFC property as a side effect. The name is
            /// "&lt;RFC&gt;x96_&lt;local time to the millisecond&gt;.tmp", so calls in different
            /// milliseconds give different names and an existing file is found again only through
            /// PfxFilePath.
            /// </summary>
            private String GetPfxFilePath(string ProyectId = "")
            {
                RFC = RFC.Trim().ToUpper();
                var fileName = String.Format("{0}x{1}_{2:yyyyMMddHHmmssfff}.tmp", RFC, (int)eFileType.PFX, DateTime.Now);
                return Path.Combine(CLS_FIEL_Info.GetTempPath(ProyectId), fileName);
            }
            #endregion

            /// <summary>
            /// ProyectId chooses the temp folder as in GetTempPath. On failure the partial file is
            /// deleted, PfxFilePath is blanked and a new exception with only the message is thrown.
            /// </summary>
            public void SaveToDisk(string ProyectId = "")
            {
                string DingPfx = string.Empty;
                try
                {
                    lock (LockObject)
                    {
                        DingPfx = this.GetPfxFilePath(ProyectId);
                        using (FileStream fs_Dpfx = new FileStream(DingPfx, FileMode.Create, FileAccess.Write))
                        {
                            fs_Dpfx.Write(this.DataPfx, 0, this.DataPfx.Length);
                            fs_Dpfx.Flush();
                            fs_Dpfx.Close();
                        }
                        FileInfo fi_pfx = new FileInfo(DingPfx);
                        fi_pfx.Attributes = FileAttributes.Temporary;
                        this.PfxFilePath = DingPfx;
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        if (!String.IsNullOrWhiteSpace(DingPfx))
                        {
                            File.Delete(DingPfx);
                        }
                    }
                    catch
                    {
                    }
                    this.PfxFilePath = String.Empty;
                    throw new Exception("SaveToDisk: " + ex.Message);
                }
            }
            /// <summary>
            /// Uses PfxFilePath when it is set, otherwise a freshly timestamped name that will
            /// normally not exist. So in practice it reads back only a file that SaveToDisk or an
            /// earlier read recorded. Failure clears DataPfx and returns false.
            /// </summary>
            public bool ReadFromDisk()
            {
                try
                {
                    lock (LockObject)
                    {
                        #region Archivo .pfx
                        var filePfx = String.IsNullOrWhiteSpace(this.PfxFilePath) ? this.GetPfxFilePath() : this.PfxFilePath;
                        using (FileStream fsKey_Salida = new FileStream(filePfx, FileMode.Open, FileAccess.Read))
                        {
                            Int32 bytesLeidos = Convert.ToInt32(fsKey_Salida.Length);
                            byte[] myStringBytes = new byte[bytesLeidos];
                            bytesLeidos = fsKey_Salida.Read(myStringBytes, 0, bytesLeidos);
                            fsKey_Salida.Close();
                            this.DataPfx = myStringBytes;
                        }
                        #endregion
                        this.PfxFilePath = filePfx;
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    this.DataPfx = null;
                    return false;
                }
            }
            /// <summary>
            /// Chooses the path the same way as ReadFromDisk, ignores errors, and always blanks
            /// PfxFilePath afterwards.
            /// </summary>
            public void DeleteFromDisk()
            {
                try
                {
                    lock (LockObject)
                    {
                        var filePfx = String.IsNullOrWhiteSpace(this.PfxFilePath) ? this.GetPfxFilePath() : this.PfxFilePath;
                        if (!String.IsNullOrWhiteSpace(filePfx))
                        {
                            File.Delete(filePfx);
                        }
                    }
                }
                catch
                {
                }
                this.PfxFilePath = String.Empty;
            }
            #region IDisposable Support
            private bool disposedValue;
            protected virtual void Dispose(bool disposing)
            {
                if (!this.disposedValue)
                {
                    this.DeleteFromDisk();
                    this.DataPfx = null;
                    this.PfxFilePath = String.Empty;
                    this.RFC = String.Empty;
                    this.Password = String.Empty;
                    this.disposedValue = true;
                }
            }


            public void Dispose()
            {
                // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion
            #region Propiedades
            private String m_RFC;
            public byte[] DataPfx { get; set; }
            public String Password { get; set; }
            public String RFC
            {
                get
                {
                    if (!String.IsNullOrWhiteSpace(this.m_RFC)) { return this.m_RFC.Trim().ToUpper(); }
                    return String.Empty;
                }
                set
                {
                    this.m_RFC = String.IsNullOrWhiteSpace(value) ? string.Empty : value.Trim().ToUpper();
                }
            }
            public String PfxFilePath { get; private set; }
            public System.DateTime NotBefore { get; set; }
            public System.DateTime NotAfter { get; set; }
            #endregion
        }
    }
}
