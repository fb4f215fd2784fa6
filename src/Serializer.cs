/*
 * Saves and loads one reference-type object as a BinaryFormatter file; Load returns null on a
 * missing file or any read error, which it only logs, and Save replaces any existing file.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class Serializer
{
    public static T Load<T>(string filename) where T : class
    {
        if (File.Exists(filename))
        {
            try
            {
                using (Stream input = File.OpenRead(filename))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The as cast gives null instead of throwing when the stored object is not a
                    // T.
                    return formatter.Deserialize(input) as T;
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
        return null;
    }

    public static void Save<T>(string filename, T data) where T : class
    {
        using (Stream output = File.Create(filename))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(output, data);
        }
    }
}
