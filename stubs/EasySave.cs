// Replacement for the EasySave plug-in: each key is a text file under Application.persistentDataPath,
// so what is saved lasts between runs.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class EasySave
{
	static string Ruta(string key)
	{
		return Path.Combine(Application.persistentDataPath, key + ".txt");
	}

	static void Escribir(string key, string value)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Ruta(key), value);
	}

	public static bool fileExists(string key) { return File.Exists(Ruta(key)); }

	public static void save(int[] values, string key) { Escribir(key, string.Join(",", values)); }
	public static void saveInt(int value, string key) { Escribir(key, value.ToString()); }
	public static void saveBool(bool value, string key) { Escribir(key, value.ToString()); }

	public static int[] loadIntArray(string key)
	{
		return File.ReadAllText(Ruta(key)).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
	}

	public static int loadInt(string key) { return int.Parse(File.ReadAllText(Ruta(key))); }
	public static bool loadBool(string key) { return bool.Parse(File.ReadAllText(Ruta(key))); }
}
