/*
 * Shows and edits the stored match settings, read from a GameDataManager found in the scene. Each
 * change goes to GameDataManager, then the label is rewritten from the stored value with a Polish
 * noun form that depends on the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchSettings : MonoBehaviour 
{
	public Text difficultyLevelText;
	public Text maxGoalsText;
	public Text maxMinutesText;

	private GameDataManager gameData;

	void Start () 
	{
		// Without a GameDataManager the labels keep their inspector text and every Change method
		// returns at once.
		gameData = FindObjectOfType<GameDataManager>();
		if (gameData == null)
		{
			Debug.LogError("No game data: using basic settings");
			return;
		}
		
		UpdateTexts();
	}

	void UpdateTexts ()
	{
		difficultyLevelText.text = gameData.difficultyLevel.ToString ();

		// Example: 1 gives "minuta", 2 to 4 give "minuty", and 0 or 5 and above give "minut"; 12
		// to 14 also fall into the last branch.
		if (gameData.maxMinutes == 1)
		{
			maxMinutesText.text = gameData.maxMinutes + " minuta";
		}
		else if (gameData.maxMinutes > 1 && gameData.maxMinutes < 5)
		{
			maxMinutesText.text = gameData.maxMinutes + " minuty";
		}
		else
		{
			maxMinutesText.text = gameData.maxMinutes + " minut";
		}

		if (gameData.maxGoals == 1)
		{
			maxGoalsText.text = gameData.maxGoals + " bramka";
		}
		else if (gameData.maxGoals > 1 && gameData.maxGoals < 5)
		{
			maxGoalsText.text = gameData.maxGoals + " bramki";
		}
		else
		{
			maxGoalsText.text = gameData.maxGoals + " bramek";
		}

	}

	public void ChangeDifficultyLevel (int value)
	{
		if (gameData == null)
		{
			return;	
		}
		gameData.ChangeDifficultyLevel(value);
		// The label shows the level as GameDataManager stored it, not the raw argument.
		difficultyLevelText.text = gameData.difficultyLevel.ToString();
	}

	public void ChangeMaxGoals (int value)
	{
		if (gameData == null)
		{
			return;	
		}
		// The same three-way noun choice as in UpdateTexts, applied to the goal count.
		gameData.ChangeMaxGoals(value);

		if (gameData.maxGoals == 1)
		{
			maxGoalsText.text = gameData.maxGoals + " bramka";
		}
		else if (gameData.maxGoals > 1 && gameData.maxGoals < 5)
		{
			maxGoalsText.text = gameData.maxGoals + " bramki";
		}
		else
		{
			maxGoalsText.text = gameData.maxGoals + " bramek";
		}

	}

	public void ChangeMaxMinutes (int value)
	{
		if (gameData == null)
		{
			return;	
		}
		gameData.ChangeMaxMinutes(value);
		
		if (gameData.maxMinutes == 1)
		{
			maxMinutesText.text = gameData.maxMinutes + " minuta";
		}
		else if (gameData.maxMinutes > 1 && gameData.maxMinutes < 5)
		{
			maxMinutesText.text = gameData.maxMinutes + " minuty";
		}
		else
		{
			maxMinutesText.text = gameData.maxMinutes + " minut";
		}
	}

}
