/*
 * Fills the end-of-race panel from GameManager's player and opponent values and keeps a best time
 * per scene in PlayerPrefs. The key is the active scene's build index followed by " race_Time",
 * with 30 s as the default when nothing is stored. The opponent's time and speed are rewritten
 * every frame, while the player's are written once on enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameEndValues : MonoBehaviour {

	public racerInfo playerInfo;
	public racerInfo opponentInfo;

	public Text best_Record;
	
	void OnEnable () {
		playerInfo.player_Name.text = GameManager.GM.playerValues.player_Name.ToString();
		playerInfo.race_Time.text = FormatTime(GameManager.GM.playerValues.race_Time) + " sec";
		playerInfo.top_Speed.text = GameManager.GM.playerValues.top_Speed.ToString("00") + " KM/H";

		// Only a strictly faster time is saved, and with no record stored it must beat 30 s.
		if(GameManager.GM.playerValues.race_Time < PlayerPrefs.GetFloat(SceneManager.GetActiveScene().buildIndex + " race_Time", 30f)){
			PlayerPrefs.SetFloat(SceneManager.GetActiveScene().buildIndex + " race_Time", GameManager.GM.playerValues.race_Time);
			best_Record.text = FormatTime(GameManager.GM.playerValues.race_Time) + " sec";
		} else {
			best_Record.text = FormatTime(PlayerPrefs.GetFloat(SceneManager.GetActiveScene().buildIndex + " race_Time", 30f)) + " sec";
		}

		opponentInfo.player_Name.text = GameManager.GM.opponentValues.player_Name.ToString();
	}

	// Update is called once per frame
	void Update () {
		// Refreshed each frame so that changes to the opponent values after the panel opens are
		// shown.
		opponentInfo.race_Time.text = FormatTime(GameManager.GM.opponentValues.race_Time) + " sec";
		opponentInfo.top_Speed.text = GameManager.GM.opponentValues.top_Speed.ToString("00") + " KM/H";
	}

	/// <summary>
	/// Gives whole seconds modulo 60 and the fractional part in hundredths. For example, 75.456
	/// gives seconds 15 and hundredths 45.6, printed as "15 : 46".
	/// </summary>
	string FormatTime(float time){
		int intTime = (int)time;
		int seconds = intTime % 60;
		float hundredths = time * 100f;
		hundredths %= 100f;
		// Values that would round to 100 are reset to 0 so that it is never printed.
		if(hundredths >= 99.5f)
			hundredths = 0f;
		return seconds.ToString("00") + " : " + hundredths.ToString("00");
	}
}

[System.Serializable]
public class racerInfo{
	public Text player_Name;
	public Text race_Time;
	public Text	top_Speed;
}
