/*
 * Saves an object graph to a file with BinaryFormatter and reads one back from either a file path
 * or an in-memory byte array; the two readers differ only in the stream they deserialize from.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ReactDataManager
{
    /// <summary>
    /// Curve set (.rds) and curve (.rdt) files: an RtcDataSet or RtcDataTable in .NET binary
    /// serialization. A read that fails gives null.
    /// </summary>
    public static class RtcTools
    {
        /// <summary>
        /// FileMode.Create overwrites an existing file, and any I/O or serialization error is
        /// thrown out of this method, so true comes back only after a finished write.
        /// </summary>
        public static bool SaveRtcObjToFile(string FilePath, object RtcObject)
        {
            using (FileStream fs = new FileStream(FilePath, FileMode.Create))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, RtcObject);
            }
            return true;
        }
        public static object GetRtcObjectFromFile(string FilePath)
        {
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    return bf.Deserialize(fs);
                }
            }
            catch (Exception)
            {
                // A missing file, a locked file or data of the wrong format all come back as null
                // instead of an exception.
                return null;
            }
        }
        public static object GetRtcObjectFromFile(ref byte[] FileData)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(FileData))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    return bf.Deserialize(ms);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
