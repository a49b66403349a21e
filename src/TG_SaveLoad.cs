/*
 * Writes the data object as JSON to gameData.json in the persistent folder and reads it back,
 * running SaveAll before writing and LoadAll after loading, even with no file.
 */
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class TG_SaveLoad
{
	/// <summary>
	/// IncludeFields makes the serializer read and write public fields, which it otherwise skips.
	/// </summary>
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public static string path
	{
		get { return Path.Combine (Application.persistentDataPath, "gameData.json"); }
	}

	public static void Save ()
	{
		TG_DataFunction.instance.SaveAll ();

		File.WriteAllText (path, JsonSerializer.Serialize (TG_DataFunction.instance.gameData, options));
	}

	public static void Load ()
	{
		if (File.Exists (path)) 
		{
			TG_DataFunction.instance.gameData = JsonSerializer.Deserialize<TG_GameData> (File.ReadAllText (path), options);
			TG_DataFunction.instance.gameData.Init ();
		}

		TG_DataFunction.instance.LoadAll ();
	}
}
