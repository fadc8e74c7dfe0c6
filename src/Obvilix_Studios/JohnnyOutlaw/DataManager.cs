/*
 * Reads and writes the game's save and settings files as XML in a fixed folder under the user's
 * application-data directory. Every method turns its file name into a full path through
 * GetFullPath, so callers pass only a name. The Initialize methods create the folder and write a
 * default SaveData or SettingsData only when the file is missing. The two Load methods open the
 * file read-only and deserialize it, so the file has to exist first.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace JohnnyOutlaw
{
    class DataManager
    {
        /// <summary>
        /// Built once per instance and reused by the save methods; the static loaders cannot reach
        /// these fields and build their own serializers.
        /// </summary>
        XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
        XmlSerializer SettingsSerializer = new XmlSerializer(typeof(SettingsData));
        public void SaveYourData(SaveData data, string filename)
        {
            string fullpath = GetFullPath(filename);
            // FileMode.Create makes a new file or truncates an existing one, so each save fully
            // replaces the old contents; the finally block closes the stream even if serialization
            // throws.
            FileStream stream = File.Open(fullpath, FileMode.Create);
            try
            {

                serializer.Serialize(stream, data);
            }
            finally
            {
                stream.Close();
            }
        }
        public void SaveYourSettings(SettingsData data, string filename)
        {
            string fullpath = GetFullPath(filename);
            FileStream stream = File.Open(fullpath, FileMode.Create);
            try
            {

                SettingsSerializer.Serialize(stream, data);
            }
            finally
            {
                stream.Close();
            }
        }
        public static SaveData LoadData(string filename) //load the data
        {
            string fullpath = GetFullPath(filename);
            // File.Open with FileMode.Open throws when the file is missing, and SaveExists can be
            // used to check first; deserialization errors also reach the caller, after the finally
            // block closes the stream.
            FileStream stream = File.Open(fullpath, FileMode.Open, FileAccess.Read);
            SaveData data;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
                data = (SaveData)serializer.Deserialize(stream);
            }
            finally
            {
                stream.Close();
            }
            return data;
        }

        public static SettingsData LoadSettings(string filename) //load the data
        {
            string fullpath = GetFullPath(filename);
            if (!File.Exists(fullpath)) { }
            FileStream stream = File.Open(fullpath, FileMode.Open, FileAccess.Read);
            SettingsData data;
            try
            {
                XmlSerializer SettingsSerializer = new XmlSerializer(typeof(SettingsData));
                data = (SettingsData)SettingsSerializer.Deserialize(stream);
            }
            finally
            {
                stream.Close();
            }
            return data;
        }


        public void InitializeSaveData(String FileName, int difficulty)
        {
            string fullpath = GetFullPath(FileName);

            try
            {
                // CreateDirectory does nothing if the folder already exists; the try has no catch,
                // so a failure still reaches the caller.
                System.IO.Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Outlaw Studios/Johnny Outlaw"); 
            }
            finally { }
            
            // Defaults are written only when no file exists, so an existing save is left untouched
            // and difficulty only affects a freshly created file.
            if (!File.Exists(fullpath))
            {
                SaveData data = new SaveData(true, difficulty);
                SaveYourData(data, FileName);
            }
        }
        public void InitializeSettingsData(String FileName)
        {
            string fullpath = GetFullPath(FileName);

            try
            {
                System.IO.Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Outlaw Studios/Johnny Outlaw"); 
            }
            finally { }

            if (!File.Exists(fullpath))
            {
                SettingsData data = new SettingsData(true);
                SaveYourSettings(data, FileName);
            }
        }

        public bool CheckSaveExists(String FileName)
        {
            string fullpath = GetFullPath(FileName);

            try
            {
                // Unlike SaveExists, this check also creates the folder as a side effect.
                System.IO.Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Outlaw Studios/Johnny Outlaw");  
            }
            finally { }

            if (!File.Exists(fullpath)) return false;
            return true;
        }

        public void Erase(String FileName)
        {
            string fullpath = GetFullPath(FileName);

            // A missing file is ignored, so erasing twice is harmless.
            if (File.Exists(fullpath))
            {
                File.Delete(fullpath);
            }
        }


        public bool SaveExists(String FileName)
        {
            String fileName = FileName;
            string fullpath = GetFullPath(fileName);
            if (File.Exists(fullpath)) return true;
            else return false;
        }

        public static string GetFullPath(String FileName)
        {
            String fileName = FileName;
            // Path.Combine appends the name to the fixed folder; if FileName is a rooted path,
            // Path.Combine returns it as is and the folder is dropped.
            string path = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"/Outlaw Studios/Johnny Outlaw/", fileName);
            return path;
        }

    }
}
