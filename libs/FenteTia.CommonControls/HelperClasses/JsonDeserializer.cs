using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace FenteTia.CommonControls.HelperClasses
{
    /// <summary>
    /// Generic JSON helper; every method is static, so T only fixes the target type.
    /// </summary>
    public class JsonDeserializer<T>
    {
        public static T DeserializeJsonFromUrl(string url)
        {
            using (WebClient client = new WebClient())
            {
                // Download errors are not caught here; only a parse failure below becomes
                // default(T).
                byte[] data = client.DownloadData(url);
                string jsonString = Encoding.UTF8.GetString(data);
                try
                {
                    return JsonConvert.DeserializeObject<T>(jsonString);
                }
                catch (Exception)
                {
                    return default(T);
                }
            }
        }

        public static List<T> DeserializeJsonFromPathList(string path)
        {
            return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path));
        }

        /// <summary>
        /// Unlike DeserializeJson, file-read and parse errors propagate to the caller.
        /// </summary>
        public static T DeserializeJsonFromPath(string path)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }

        /// <summary>
        /// Malformed JSON yields default(T), indistinguishable from the JSON literal null.
        /// </summary>
        public static T DeserializeJson(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch
            {
                return default(T);
            }
        }
        /// <summary>
        /// Returns null instead of throwing when serialization fails.
        /// </summary>
        public static string Serialize(Object value)
        {
            try
            {
                return JsonConvert.SerializeObject(value);
            }
            catch
            {
                return null;
            }
        }
    }
}
