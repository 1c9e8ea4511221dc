/*
 * Holds match settings that survive scene loads, and any duplicate that wakes after the first
 * destroys itself. Each setter steps a value through three choices with wraparound.
 */
using UnityEngine;

public class GameDataManager : MonoBehaviour {

	public AILevel difficultyLevel;
	public int maxGoals;
	private int maxGoalsMultiply = 0;
	public int maxMinutes;
	private int maxMinutesMultiply;

	private void Awake() {
		DontDestroyOnLoad(gameObject);

		if (FindObjectsOfType(this.GetType()).Length > 1) {
			Destroy(gameObject);
		}
	}

	public void ChangeDifficultyLevel(int value) {
		difficultyLevel += value;
		// Wraps both ways: 2 plus 1 gives 0, while 0 minus 1 gives -1 % 3 = -1, which is mapped to
		// 2.
		int temp = (int) difficultyLevel % 3;
		if(temp < 0) {
			temp = 2;
		}
		difficultyLevel = (AILevel) temp;
	}

	public void ChangeMaxGoals(int value) {
		maxGoalsMultiply += value;

    if (maxGoalsMultiply < 0) {
      maxGoalsMultiply = 2;
    }

    maxGoalsMultiply = maxGoalsMultiply % 3;

		// Multipliers 0, 1 and 2 give 5, 7 or 9 goals; minutes likewise become 1, 3 or 5.
		maxGoals = 5 + maxGoalsMultiply * 2;
	}

	public void ChangeMaxMinutes(int value) {
		maxMinutesMultiply += value;

    if (maxMinutesMultiply < 0) {
      maxMinutesMultiply = 2;
    }

    maxMinutesMultiply = maxMinutesMultiply % 3;

		maxMinutes = 1 + maxMinutesMultiply * 2;
	}
}
