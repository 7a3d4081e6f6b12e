// Stand-in for Easy Save 2 (ES2): values persist as JSON in one file under
// Application.persistentDataPath, re-read when the file changes, so a new process sees them.
// Loading a missing key throws, as ES2 does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    const string FileName = "ES2.json";
    static Dictionary<string, string> data;
    static string loadedPath;
    static DateTime loadedStamp;

    static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

    static Dictionary<string, string> Data
    {
        get
        {
            var path = FilePath;
            var stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
            if (data == null || loadedPath != path || loadedStamp != stamp)
            {
                data = stamp == DateTime.MinValue
                    ? new Dictionary<string, string>()
                    : JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
                loadedPath = path;
                loadedStamp = stamp;
            }
            return data;
        }
    }

    static void Write()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        loadedStamp = File.GetLastWriteTimeUtc(FilePath);
    }

    static void Put(string key, string json)
    {
        Data[key] = json;
        Write();
    }

    static string Get(string key)
    {
        if (!Data.TryGetValue(key, out var json))
            throw new Exception("ES2: tag '" + key + "' was not found in " + FilePath);
        return json;
    }

    public static void Save<T>(T value, string key) => Put(key, JsonSerializer.Serialize(value));

    public static void Save<T>(List<T> value, string key) => Put(key, JsonSerializer.Serialize(value));

    public static T Load<T>(string key) => JsonSerializer.Deserialize<T>(Get(key));

    public static List<T> LoadList<T>(string key) => JsonSerializer.Deserialize<List<T>>(Get(key));

    public static bool Exists(string key) => Data.ContainsKey(key);

    public static void Delete(string key)
    {
        if (Data.Remove(key)) Write();
    }

    /// <summary>Forgets what was read, so the next call reads the file again.</summary>
    internal static void ResetCache() => data = null;
}
