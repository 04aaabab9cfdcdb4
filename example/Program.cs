using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs the scene from standard input, one line per stretch of play: FRAMES MOUSE_X MOUSE_Y
/// [BUTTON ...], the mouse move each frame and the buttons held (Fire1, Fire2, Cancel) for that
/// many frames. Prints one line of the game's state after each.
/// </summary>
public static class Program
{
	static readonly string[] buttonNames = { "Fire1", "Fire2", "Cancel" };

	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene scene = Scene.Build();
		int frame = 0;
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			int frames;
			if (!Read(line, out frames))
			{
				System.Console.Error.WriteLine("skipped, not FRAMES MOUSE_X MOUSE_Y [Fire1|Fire2|Cancel ...]: " + line);
				continue;
			}
			for (int i = 0; i < frames; i++)
				Engine.Step();
			frame += frames;
			System.Console.WriteLine(Report(scene, frame));
		}
	}

	// Sets the input from one line; false, and nothing set, for a line it can't read.
	static bool Read(string line, out int frames)
	{
		string[] words = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
		float mouseX = 0;
		float mouseY = 0;
		frames = 0;
		if (words.Length < 3 || !int.TryParse(words[0], out frames) || frames < 0
			|| !float.TryParse(words[1], out mouseX) || !float.TryParse(words[2], out mouseY))
			return false;
		for (int i = 3; i < words.Length; i++)
		{
			if (System.Array.IndexOf(buttonNames, words[i]) < 0)
				return false;
		}
		Input.mouseX = mouseX;
		Input.mouseY = mouseY;
		Input.buttons.Clear();
		for (int i = 3; i < words.Length; i++)
			Input.buttons.Add(words[i]);
		return true;
	}

	static string Report(Scene scene, int frame)
	{
		CharacterMovement p = scene.player;
		Vector3 pos = p.transform.position;
		string state = (scene.score.paused ? " paused" : "") + (p.dead ? " dead" : "") + (p.outro ? " outro" : "")
			+ (p.gameOver.activeSelf ? " GAME-OVER" : "") + (p.win.activeSelf ? " WIN" : "");
		string stars = Star(p.starOne, p.starOneBlank) + Star(p.starTwo, p.starTwoBlank) + Star(p.starThree, p.starThreeBlank);
		return $"frame {frame} pos ({pos.x:0.0}, {pos.y:0.0}, {pos.z:0.0}) health {p.health:0.00} score '{scene.score.scoreLabel.text}'"
			+ $" shield {p.shieldBar.sliderValue:0.00} dash {p.dashBar.sliderValue:0.00} overheat {scene.guns.overheatBar.sliderValue:0.00}"
			+ $" stars {stars}{state}";
	}

	// * a star, o a blank star, - neither shown.
	static string Star(GameObject star, GameObject blank)
	{
		return star.activeSelf ? "*" : blank.activeSelf ? "o" : "-";
	}
}
