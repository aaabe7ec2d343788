// A stand-in for the game's server: finds the game's config tables (src/Assets/Resources/Config/*.json) and hands them out DES-encrypted as the game reads them.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class ConfigFiles
    {
        // the same key and IV that the game's Utils.DecryptDES uses by default
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("SHJGAME!");

        // GAMESERVER_CONFIG_DIR, or src/Assets/Resources/Config in the first folder above this program that holds it
        public static string FindFolder()
        {
            string env = Environment.GetEnvironmentVariable("GAMESERVER_CONFIG_DIR");
            if (!string.IsNullOrEmpty(env))
            {
                return env;
            }
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null)
            {
                string resources = Path.Combine(dir.FullName, "src", "Assets", "Resources");
                if (Directory.Exists(resources))
                {
                    return Path.Combine(resources, "Config");
                }
                dir = dir.Parent;
            }
            return null;
        }

        // { "NameConfig": "<base64 of DES(json text)>", ... } for every table in the folder
        public static JsonObject All(string folder)
        {
            JsonObject tables = new JsonObject();
            if (folder == null || !Directory.Exists(folder))
            {
                return tables;
            }
            string[] files = Directory.GetFiles(folder, "*.json");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                tables[Path.GetFileNameWithoutExtension(file)] = Encrypt(File.ReadAllText(file, Encoding.UTF8));
            }
            return tables;
        }

        public static string Encrypt(string text)
        {
            using (DES des = DES.Create())
            {
                des.Key = Key;
                des.IV = Key;
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                byte[] input = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(input, 0, input.Length));
            }
        }

        // the rows of one table, or null when it is not there
        public static JsonArray Rows(string folder, string name)
        {
            if (folder == null)
            {
                return null;
            }
            string file = Path.Combine(folder, name + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            try
            {
                return JsonNode.Parse(File.ReadAllText(file, Encoding.UTF8)) as JsonArray;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
