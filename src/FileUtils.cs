/*
 * Reads and writes whole text files. Reads can come from plain paths, from Resources assets, or
 * from files under the application's persistent data folder. A failed plain read is logged and
 * yields an empty string.
 */
using System.IO;
using UnityEngine;

public class FileUtils : MonoBehaviour {
    /// <summary>
    /// Reads the text file.
    /// </summary>
    /// <returns>The text file.</returns>
    /// <param name="FileName">File name.</param>
    public static string ReadTextFile(string FileName)
    {
        try {
            // On an IOException, the read error and its message are logged and the method returns
            // string.Empty instead of throwing.
            StreamReader r = new StreamReader (FileName);
            string info = r.ReadToEnd ();
            r.Close ();
            return info;
        }
        catch (IOException e) {
            Debug.LogError("error reading file: " + FileName);
            Debug.LogError(e.Message);
            return string.Empty;
        }    
    }

    /// <summary>
    /// The name is a Resources-relative path given without a file extension.
    /// </summary>
    public static string ReadTextAsset(string FileName)
    {
        TextAsset ta = Resources.Load<TextAsset>(FileName);
        return ta.text;
    }



    /// <summary>
    /// Resolves FileName under Application.persistentDataPath, the same folder that WriteTextFile
    /// writes to.
    /// </summary>
    public static string ReadWritableTextFile(string FileName)
    {
        string path = Application.persistentDataPath + "/" + FileName;
        return ReadTextFile(path);
    }

    public static void WriteTextFile(string FileName, string text)
    {
        string path = Application.persistentDataPath + "/" + FileName;
        // StreamWriter with only a path overwrites any existing file.
        StreamWriter sr = new StreamWriter (path);
        sr.Write(text);
        sr.Close();
    }

    /// <summary>
    /// Uses FileName exactly as given, not relative to persistentDataPath. Returns false only for
    /// IOException failures.
    /// </summary>
    public static bool DeleteFile(string FileName){
        try{
            File.Delete(FileName);
            return true;
        }catch(IOException e) {
            Debug.LogError(e.Message);
            return false;
        }
    }
}
