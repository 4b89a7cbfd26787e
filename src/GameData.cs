/*
 * Holds game settings on one object that survives scene loads and stores them in three binary
 * files under the persistent data path: player settings, performance settings and custom level
 * sets. Each Save method copies fields into a serializable record and overwrites its file. Each
 * Load method reads the file back only if it exists, through a binder that admits only the record
 * types, then copies the fields back. Awake keeps the first instance as savedData and destroys any
 * later copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


/// <summary>
/// Record written to playerInfo.dat; the binder matches full type names, so renaming or moving
/// these record classes makes existing files fail to load.
/// </summary>
[System.Serializable]
class PlayerData
{
	public bool tutorial;
	public int NumberOfTurnsAllowedAbovePar;
	public bool InteractivePlayers;
	public bool ChooseBallsColor;
	public bool noAdvertisePurchased;
	public bool setOnePurchased;
	public bool setTwoPurchased;
	public bool ratedMe;
}


/// <summary>
/// Record written to Performance.dat by SavePerformanceSettings.
/// </summary>
[System.Serializable]
class PerformanceData
{
	public bool animatedCloth;
	public float PhysicsRefreshRate;
	public bool complexBallMesh;
	public bool lightOnOff;
	
}
/// <summary>
/// Wrapper written to CustomLevels.dat, holding one entry per custom level.
/// </summary>
[System.Serializable]
class CustomLevels
{
	public List<CustomLevel> customLevelList = new List<CustomLevel>();
}
[System.Serializable]
public class CustomLevel
{
	/// <summary>
	/// Each level is stored as a plain list of ints.
	/// </summary>
	public List<int> customLevelList = new List<int>();
}

// Only lets the save files' own types be read back.
class SaveDataBinder : SerializationBinder
{
	/// <summary>
	/// Arrays are listed because a serialized List keeps its contents in an internal array, so a
	/// List&lt;int&gt; file also names int[].
	/// </summary>
	private static readonly System.Type[] allowedTypes = {
		typeof(PlayerData), typeof(PerformanceData), typeof(CustomLevels), typeof(CustomLevel),
		typeof(CustomLevel[]), typeof(List<CustomLevel>), typeof(List<int>), typeof(int[])
	};

	/// <summary>
	/// Only the full type name is compared; assemblyName is ignored. Any other name throws, which
	/// aborts the whole Deserialize call.
	/// </summary>
	public override System.Type BindToType(string assemblyName, string typeName)
	{
		foreach(System.Type allowed in allowedTypes)
		{
			if(allowed.FullName == typeName)
				return allowed;
		}
		throw new SerializationException("Unexpected type in save file: " + typeName);
	}
}

public class GameData : MonoBehaviour {
	

	
	/// <summary>
	/// These initial values stay in effect until Load finds a file.
	/// </summary>
	public bool tutorial = true;
	public int NumberOfTurnsAllowedAbovePar = 10;
	
	public List<CustomLevel> customLevelList = new List<CustomLevel>();
	
	/// <summary>
	/// Set by the first instance to reach Awake; other scripts reach the settings through it.
	/// </summary>
	public static GameData savedData;
	
	public bool animatedCloth;
	public float PhysicsRefreshRate;
	public bool complexBallMesh;
	public bool lightOnOff;
	public bool interactivePlayers;
	public bool chooseBallsColor;
	
	public bool noAdvertisePurchased;
	public bool setOnePurchased;
	public bool setTwoPurchased;
	public bool fullGamePurchased;
	public bool ratedMe;
	
	void Awake()
	{
		// The first instance survives scene loads; a copy in a later scene destroys its own
		// GameObject so only one set of settings exists.
		if(savedData == null)
		{
			DontDestroyOnLoad(gameObject);
			savedData = this;
		}else if(savedData != this)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// File.Create replaces any existing file. Only tutorial, the turn limit, interactive players,
	/// ball colour choice and ratedMe are copied into the record.
	/// </summary>
	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath+ "/playerInfo.dat");
		
		PlayerData data = new PlayerData();
		data.tutorial = tutorial;
		data.NumberOfTurnsAllowedAbovePar = NumberOfTurnsAllowedAbovePar;
		data.InteractivePlayers =  interactivePlayers;
		data.ChooseBallsColor = chooseBallsColor;
		data.ratedMe = ratedMe;
		bf.Serialize(file,data);
		file.Close();
	}
	/// <summary>
	/// With no file, the current field values are kept. Load catches nothing, so an unreadable file
	/// throws out of it before any field changes.
	/// </summary>
	public void Load()
	{
		if(File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder must be attached before Deserialize, because it is consulted as each type
			// in the stream is resolved.
			bf.Binder = new SaveDataBinder();
			PlayerData data;
			// The file is closed also when it cannot be read, so a later save can rewrite it.
			using(FileStream file = File.Open(Application.persistentDataPath+ "/playerInfo.dat",FileMode.Open))
			{
				data = (PlayerData)bf.Deserialize(file);
			}
			
			tutorial = data.tutorial;
			NumberOfTurnsAllowedAbovePar = data.NumberOfTurnsAllowedAbovePar;
			interactivePlayers =  data.InteractivePlayers;
			chooseBallsColor = data.ChooseBallsColor;
			ratedMe = data.ratedMe;
		}
	}
	/// <summary>
	/// Same pattern as Save, writing the four performance fields to Performance.dat.
	/// </summary>
	public void SavePerformanceSettings()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath+ "/Performance.dat");
		
		PerformanceData data = new PerformanceData();
		data.animatedCloth = animatedCloth;
		data.PhysicsRefreshRate = PhysicsRefreshRate;
		data.complexBallMesh = complexBallMesh;
		data.lightOnOff = lightOnOff;
		
		bf.Serialize(file,data);
		file.Close();
	}
	public void LoadPerformanceSettings()
	{
		if(File.Exists(Application.persistentDataPath + "/Performance.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			PerformanceData data;
			using(FileStream file = File.Open(Application.persistentDataPath+ "/Performance.dat",FileMode.Open))
			{
				data = (PerformanceData)bf.Deserialize(file);
			}
			
			animatedCloth = data.animatedCloth;
			PhysicsRefreshRate = data.PhysicsRefreshRate;
			complexBallMesh= data.complexBallMesh;
			lightOnOff = data.lightOnOff;
		}
	}
	public void SaveCustomLevels()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath+ "/CustomLevels.dat");
		
		CustomLevels data = new CustomLevels();
		// The record refers to the same list, so whatever it holds at this moment is written.
		data.customLevelList = customLevelList;
		
		bf.Serialize(file,data);
		file.Close();
	}
	public void LoadCustomLevels()
	{
		if(File.Exists(Application.persistentDataPath + "/CustomLevels.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			CustomLevels data;
			using(FileStream file = File.Open(Application.persistentDataPath+ "/CustomLevels.dat",FileMode.Open))
			{
				try
				{
					data = (CustomLevels)bf.Deserialize(file);
				}
				catch(SerializationException)
				{
					// A file that cannot be read leaves the sets as they are; the next save rewrites it.
					return;
				}
			}
			
			// The field now refers to the loaded list, so any other holder of the old list keeps
			// the old contents.
			customLevelList = data.customLevelList;
		}
	}
	
	
}
