// Stand-in for Easy Save 2 (ES2): values persist as JSON in one file under
// Application.persistentDataPath, read once per folder (and again after StubRuntime.Reset), so a
// new process sees them.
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

    static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

    static Dictionary<string, string> Data
    {
        get
        {
            var path = FilePath;
            if (data == null || loadedPath != path)
            {
                data = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
                loadedPath = path;
            }
            return data;
        }
    }

    static void Write()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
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
