/*
 * Stores a user's project permissions in an XML file, by default Permisos.cfg beside the assembly.
 * Save resolves the user, fills any blank connection strings from the project system data,
 * AES-encrypts the password and connection strings, and serializes the result. GetFromFile does
 * the reverse, and returns null if reading fails. The public getters create a default file when
 * none exists, read it, and keep only projects whose ebook connection verifies, retrying on
 * exceptions. Any call given a non-empty fileName replaces PermissionsFileName for every later
 * call on that instance.
 */
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.EntityObjects.Permissions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace SATProcessCore.DataLayer.Permissions
{
    public class CLS_ProjectPermissionFile_DAL : IPermissions
    {
        /// <summary>
        /// Holds a rooted path by default. Path.Combine returns a rooted second argument unchanged,
        /// so the BaseDirectory combinations below only matter when a relative fileName was
        /// supplied.
        /// </summary>
        private String PermissionsFileName = Path.Combine(Directory, "Permisos.cfg");

        /// <summary>
        /// Static and initialized before any instance field, so the field above can use it. It
        /// holds the folder of the executing assembly.
        /// </summary>
        public static String Directory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// Written when no permissions file exists. Save sets its user fields, so this instance is
        /// changed by that call.
        /// </summary>
        private ProjectPermission DEFAULT_PERMISSION = new ProjectPermission();
        
        public CLS_ProjectPermissionFile_DAL()
        {
            // Construction fails with FileNotFoundException unless Lorvavex.sys sits beside the
            // assembly. CONFIG is read only while its Server is empty.
            if (!File.Exists(Path.Combine(Directory, "Lorvavex.sys")))
            {
                throw new FileNotFoundException("No se encontro el archivo Lorvavex.sys");
            }
            if (string.IsNullOrEmpty(CONFIG.Server))
            {
                CONFIG.Read();
            }
        }        
        public ProjectPermission GetDefault(String fileName = "")
        {
            try
            {
                if (!String.IsNullOrEmpty(fileName))
                    PermissionsFileName = fileName;

                if (!File.Exists(PermissionsFileName))
                {
                    // For an empty permission Save skips the user lookup and writes a file without
                    // user data.
                    this.Save(this.DEFAULT_PERMISSION);
                }
                ProjectPermission toReturn = GetFromFile(PermissionsFileName);
                return RemoveProjectsWithOutConnection(toReturn);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// userInitials is not used; the file content alone decides the result.
        /// </summary>
        public ProjectPermission GetByUserInitials(String userInitials, String fileName = "")
        {
            try
            {
                if (!String.IsNullOrEmpty(fileName))
                    PermissionsFileName = fileName;

                if (!File.Exists(PermissionsFileName))
                {
                    this.Save(this.DEFAULT_PERMISSION);
                }
                ProjectPermission toReturn = GetFromFile(PermissionsFileName);               
                return RemoveProjectsWithOutConnection(toReturn);
            }
            catch (Exception)
            {
                throw;
            }
        }   
        public DataTable GetTableProjects(String userInitials, String sourceData)
        {
            try
            {
                DataTable toReturn = ProjectTable.GetStructure();
                foreach (Project project in GetByUserInitials(userInitials, sourceData).Projects)
                {
                    // Values are added by position, in the column order of
                    // ProjectTable.GetStructure().
                    toReturn.Rows.Add(project.Id, project.Name, project.EbookConnectionString);
                }
                return toReturn;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Each project gets up to three attempts. A false result ends its checks at once, with no
        /// retry. An exception counts as an attempt, is traced, and waits 300000 ms before the next
        /// attempt. Example: three exceptions in a row give intentos 1, 2, 3, about fifteen minutes
        /// of sleeping, and the project is dropped. The sleep also follows the last failed attempt.
        /// </summary>
        private ProjectPermission RemoveProjectsWithOutConnection(ProjectPermission permission)
        {
            List<Project> projects = new List<Project>();
       
            foreach (Project p in permission.Projects)
            {
                Int32 intentos = 0;
                Boolean conecto = false;
                while (intentos<=2 && !conecto)
                {
                    try
                    {
                        conecto = SqlHelper.VerifyDatabaseConnection(p.EbookConnectionString, 999);
                        if (!conecto) break;
                    }
                    catch (Exception)
                    {
                        Trace.WriteLine($"{ DateTime.Now } - Realizando Intento {intentos+1} de verificacion");
                        intentos++;
                        Thread.Sleep(300000);
                    }                    
                }
                if (conecto)
                {
                    projects.Add(p);
                }
            }
            permission.Projects = projects;
            return permission;
        }

        /// <summary>
        /// Returns null when no project in the file has projectId. The connection strings come back
        /// already decrypted by GetFromFile.
        /// </summary>
        public Project GetProjectById(Int32 projectId, String fileName)
        {
            try
            {
                if (!String.IsNullOrEmpty(fileName))
                    PermissionsFileName = fileName;

                String permissionsFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PermissionsFileName);
                ProjectPermission permission = GetFromFile(permissionsFileName);
                return permission.Projects.Find(x => x.Id == projectId);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// moduleName and userInitials are ignored; this behaves like the two-argument overload but
        /// reads the file without creating it first.
        /// </summary>
        public ProjectPermission GetByUserInitials(String userInitials, String moduleName, String fileName = "")
        {
            try
            {
                if (!String.IsNullOrEmpty(fileName))
                    PermissionsFileName = fileName;

                var permissionsFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PermissionsFileName);
                ProjectPermission permission = GetFromFile(PermissionsFileName);                
                return RemoveProjectsWithOutConnection(permission); ;
            }
            catch (Exception)
            {
                throw;
            }       
        }
        public Boolean Save(ProjectPermission permission)
        {
            try
            {
                // A null permission is reported as false instead of throwing.
                if (permission == null) return false;

                // True only for an empty permission: blank initials and no projects. Only that
                // case may be saved without a user record.
                var justDefaults = String.IsNullOrWhiteSpace(permission.UserInitials) && (permission.Projects == null || !permission.Projects.Any());

                var user = this.TryToGetUser(justDefaults, permission.UserInitials);

                if(user == null && !justDefaults)
                {
                    // A permission naming a user who cannot be loaded after the retries is not
                    // written.
                    throw new Exception("No se pudo encontrar la informacion del usuario");
                }

                permission.UserInitials = user?.Iniciales;
                permission.UserLogin = user?.Login;
                // A blank password is stored as it is; any other password is AES-encrypted before
                // serialization.
                permission.UserPassword = !String.IsNullOrWhiteSpace(user?.Password) ? CLS_Encryption.AES256_Encrypt(user?.Password) : user?.Password; 

                foreach (var p in permission.Projects)
                {
                    // Connection strings missing from the permission are rebuilt from the project
                    // system data. Strings already present are kept.
                    var project = new LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer.CLS_Project().GetProjectFromSys(p.Id);
                    if (String.IsNullOrWhiteSpace(p.EbookConnectionString)) { p.EbookConnectionString = SqlHelper.BuildSQLConnectionString(project.EbookServer, project.EbookUser, project.EbookPassword, project.EbookDatabase); }
                    if (String.IsNullOrWhiteSpace(p.PasswordConnectionString)) { p.PasswordConnectionString = SqlHelper.BuildSQLConnectionString(project.PasswordServer, project.PasswordUser, project.PasswordPassword, project.PasswordDatabase); }
                    if (String.IsNullOrWhiteSpace(p.EstuderConnectionString)) { p.EstuderConnectionString = SqlHelper.BuildSQLConnectionString(project.EstuderServer, project.EstuderUser, project.EstuderPassword, project.EstuderDatabase); }

                    // Encrypting only non-base64 text keeps strings that are already encrypted
                    // from being encrypted twice. Plain text that happens to be valid base64 is
                    // also left as it is.
                    if (!String.IsNullOrWhiteSpace(p.EbookConnectionString) && !Funciones.IsBase64String(p.EbookConnectionString)) { p.EbookConnectionString = CLS_Encryption.AES256_Encrypt(p.EbookConnectionString); }
                    if (!String.IsNullOrWhiteSpace(p.PasswordConnectionString) && !Funciones.IsBase64String(p.PasswordConnectionString)) { p.PasswordConnectionString = CLS_Encryption.AES256_Encrypt(p.PasswordConnectionString); }
                    if (!String.IsNullOrWhiteSpace(p.EstuderConnectionString) && !Funciones.IsBase64String(p.EstuderConnectionString)) { p.EstuderConnectionString = CLS_Encryption.AES256_Encrypt(p.EstuderConnectionString); }
                }

                // Overwrites any existing file with the full serialized permission.
                using (StreamWriter writer = new StreamWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PermissionsFileName)))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProjectPermission));
                    serializer.Serialize(writer, permission);
                }
                return true;
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Any exception while opening or deserializing makes this return null instead of throwing.
        /// </summary>
        private ProjectPermission GetFromFile(String fullName)
        {
            try
            {
                using (StreamReader stream = new StreamReader(fullName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProjectPermission));
                    var toReturn = (ProjectPermission)serializer.Deserialize(stream) as ProjectPermission;
                    if (toReturn != null)
                    {
                        // Reverses the encryption applied in Save; a blank password is returned
                        // unchanged.
                        toReturn.UserPassword = !String.IsNullOrWhiteSpace(toReturn?.UserPassword) ? CLS_Encryption.AES256_Decrypt(toReturn?.UserPassword) : toReturn?.UserPassword;
                        foreach (var p in toReturn.Projects)
                        {
                            try 
                            { 
                                // This lookup sits inside the per-project try, so if it throws,
                                // that project's strings are not decrypted and stay in their
                                // base64 form.
                                var project = new LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer.CLS_Project().GetProjectFromSys(p.Id);

                                // Only base64 text is decrypted, matching the
                                // encrypt-if-not-base64 rule in Save.
                                if (!String.IsNullOrWhiteSpace(p.EbookConnectionString) && Funciones.IsBase64String(p.EbookConnectionString)) 
                                    { p.EbookConnectionString = CLS_Encryption.AES256_Decrypt(p.EbookConnectionString); }

                                if (!String.IsNullOrWhiteSpace(p.PasswordConnectionString) && Funciones.IsBase64String(p.PasswordConnectionString))
                                    { p.PasswordConnectionString = CLS_Encryption.AES256_Decrypt(p.PasswordConnectionString); }

                                if (!String.IsNullOrWhiteSpace(p.EstuderConnectionString) && Funciones.IsBase64String(p.EstuderConnectionString))
                                    { p.EstuderConnectionString = CLS_Encryption.AES256_Decrypt(p.EstuderConnectionString); }
                            } catch { }
                        }
                    
                    }
                    return toReturn;
                }
            }
            catch (Exception)
            {
               return null;
            }
        }

        public CLS_USUARIO GetUserByInitials(String Initials)
        {
            try
            {
                // Unlike the corporate source, this reads the user through CLS_USUARIO directly.
                return CLS_USUARIO.GetUsuaurioByInicialesDbPass(Initials);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Returns null at once for default permissions. Otherwise it makes up to three lookups. A
        /// null user uses one try with no wait, while an exception waits 20000 ms first. Example:
        /// two exceptions followed by a found user returns that user after about 40 seconds.
        /// </summary>
        private CLS_USUARIO TryToGetUser(Boolean isDefault, String userInitials)
        {
            CLS_USUARIO user = null;
            if (isDefault)
            {
                return user;
            }

            var retry = 3;
            while (retry > 0)
            {
                try
                {
                    user = CLS_USUARIO.GetUsuaurioByInicialesDbPass(userInitials);
                    if (user == null)
                    {
                        retry--;
                        continue;
                    }
                    break;
                }
                catch (Exception)
                {
                    Thread.Sleep(20000);
                    retry--;
                }
            }
            return user;
        }
    }
}
