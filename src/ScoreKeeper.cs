using UnityEngine;

/// <summary>
/// Sits on the object tagged "SCORE": the score and its label, the pause, intro and game over
/// flags, the checkpoint the level starts from and the player's saved look settings.
/// </summary>
public class ScoreKeeper : MonoBehaviour
{
	public int ScorePoints;
	public bool scoreChanged;
	public UILabel scoreLabel;

	public bool paused;
	public bool intro;
	public bool gameOver;

	// Set in the scene: 0 for the level start, 1 to 3 for a checkpoint.
	public int checkPointNumber;

	public SaveObject SaveObject = new SaveObject();

	void Update()
	{
		// Only this label reads scoreChanged, so the flag clears once the score shows.
		if (scoreChanged)
		{
			scoreLabel.text = "" + ScorePoints;
			scoreChanged = false;
		}

		// Cancel toggles the pause in play, not during the intro or after game over.
		if (Input.GetButtonDown("Cancel") && !intro && !gameOver)
		{
			paused = !paused;
		}
	}
}

/// <summary>
/// The player's saved look settings, set in the scene.
/// </summary>
[System.Serializable]
public class SaveObject
{
	public float sensitivity;
	public bool inverted;
}
