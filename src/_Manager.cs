/*
 * Holds the persistent player state, the first-play flag and achievement flags. Awake loads it
 * from a JSON file in persistentDataPath, and SaveGame writes it back. The menu shows the
 * first-time panel and one Unlocked marker per achievement from these fields. The class also
 * toggles global volume, opens a web page and quits.
 */
using UnityEngine;
using System.IO;
using System;
using UnityEngine.UI;

public class _Manager : MonoBehaviour
{
	public GameObject menu;
	public GameObject soundButton;
	public Sprite soundOff;
	public Sprite soundOn;
	public GameObject firstTime;

	public bool sound = true;
	public bool firstPlay = true;


	/// <summary>
	/// Ten slots, but only indices 0 to 8 are saved, loaded and shown.
	/// </summary>
	public bool[] achievements = new bool[10];


	void Awake()
	{
		// Set resolution
		Screen.SetResolution(480, 800, false);

		// Loading before OpenMenu lets the menu reflect the saved flags.
		LoadGame();

		OpenMenu();
	}

	public void OpenMenu()
	{
		firstTime.gameObject.SetActive(firstPlay);

		UpdateAchievements();

		menu.gameObject.SetActive(true);

	}

	public void SaveGame()
	{
		// File.Create truncates any earlier save, so the file holds only the latest state.
		FileStream file=File.Create(Application.persistentDataPath+"/playerInfo.dat");

		PlayerData data=new PlayerData();
		data.firstPlay=firstPlay;

		Array.Copy(achievements,data.achievements,9);
		

		StreamWriter writer=new StreamWriter(file);
		writer.Write(JsonUtility.ToJson(data));

		// Closing the writer flushes the JSON and closes the underlying FileStream.
		writer.Close();
	}

	public void LoadGame()
	{
		// Without a save file the field defaults stay: firstPlay true and no achievements.
		if(File.Exists(Application.persistentDataPath+"/playerInfo.dat"))
		{
			FileStream file=File.Open(Application.persistentDataPath+"/playerInfo.dat",FileMode.Open);
			StreamReader reader=new StreamReader(file);

			PlayerData data=JsonUtility.FromJson<PlayerData>(reader.ReadToEnd());

			reader.Close();

			firstPlay=data.firstPlay;

			// Expects the saved array to hold at least 9 entries.
			Array.Copy(data.achievements,achievements,9);

		}
	}


	public void Sound()
	{
		// Toggles between volume 0 and 1 and swaps the button sprite to match.
		if(sound)
		{
			AudioListener.volume=0;
			soundButton.GetComponent<Image>().sprite=soundOff;
			sound=false;
		}
		else
		{
			AudioListener.volume=1;
			soundButton.GetComponent<Image>().sprite=soundOn;
			sound=true;
		}
	}

	


	public void UpdateAchievements()
	{

		

		for(int i=0;i<9;i++)
		{
			
			// Activar los botones de los achievements a true o false en función del valor
			menu.transform.Find("Achievements").Find("Achievement"+i).Find("Unlocked").gameObject.SetActive(achievements[i]);
		}

	}

	public void OpenFB()
	{
		Application.OpenURL("http://www.facebook.com/exampleauthor");
	}

	public void QuitGame()
	{
		Application.Quit();
	}


}


/// <summary>
/// JsonUtility serializes the public fields of this class.
/// </summary>
[Serializable]
class PlayerData
{
	public bool firstPlay=true;

	public bool[] achievements=new bool[10];
}
