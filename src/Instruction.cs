/*
 * Routes a level start through an instruction panel for the stored difficulty and loads the level
 * directly for any other difficulty value. The panel's play button then calls LoadLevel.
 */
using UnityEngine;

public class Instruction : MonoBehaviour {

	public MenuCanvas menuCanvas;
	public GameDataManager gameData;
	
	public CanvasGroup instructionPanelEasy;
	public CanvasGroup instructionPanelMedium;
	public CanvasGroup instructionPanelHard;

	void Start ()
	{
		// Needs an object tagged GameData with a GameDataManager in the scene, or this lookup
		// fails.
		gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent <GameDataManager>();
	}

	public void StartLevel (string levelName)
	{
		if (gameData.difficultyLevel == AILevel.latwy)
		{
			menuCanvas.SwitchPanel(instructionPanelEasy);
		}
		else if (gameData.difficultyLevel == AILevel.normalny)
		{
			menuCanvas.SwitchPanel(instructionPanelMedium);
		}
		else if (gameData.difficultyLevel == AILevel.trudny)
		{
			menuCanvas.SwitchPanel(instructionPanelHard);
		}
		else 
		{
			// Reached only when the difficulty is none of the three checked values.
			PhotonNetwork.LoadLevel(levelName);
		}
	}

	/// <summary>
	/// The instruction panels' play button: loads the level.
	/// </summary>
	public void LoadLevel (string levelName)
	{
		PhotonNetwork.LoadLevel(levelName);
	}
}
