/*
 * Saves and loads a list of Instance records as XML in a per-licence file under the machine-wide
 * application data folder. The constructor creates the folder if needed and fixes the file path.
 * Save overwrites that file, and Deserialize returns an empty list when the file does not exist
 * yet.
 */
using SATProcessCore.EntityObjects.Updater;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace SATProcessCore.BusinessLayer.Updater.Persistence
{
    public class Instances
    {
        private string InstallationFilePath;
        private string InstallationFileFullNamePath;
        public Instances(string licence)
        {
            var localApplicationPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            InstallationFilePath = Path.Combine(localApplicationPath, @"Minetra\Updater\Installations");
            if (!Directory.Exists(InstallationFilePath))
            {
                Directory.CreateDirectory(InstallationFilePath);
            }

            // The licence is upper-cased, so "abc1" and "ABC1" share the file ABC1.xml. A null
            // licence throws here.
            InstallationFileFullNamePath = Path.Combine(InstallationFilePath, licence.ToUpper() + ".xml");
        }

        public void Save(List<Instance> installations)
        {
            try
            {
                // StreamWriter replaces any existing file, so Save always writes the whole list,
                // never appends.
                using (StreamWriter writer = new StreamWriter(InstallationFileFullNamePath))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(List<Instance>));

                    ser.Serialize(writer, installations);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public List<Instance> Deserialize()
        {
            try
            {
                if (!File.Exists(InstallationFileFullNamePath))
                {
                    // A first run with no file yields an empty list, not null.
                    return new List<Instance>();
                }

                using (StreamReader reader = new StreamReader(InstallationFileFullNamePath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<Instance>));

                    return (List<Instance>)serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
