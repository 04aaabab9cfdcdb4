using UnityEngine;
using Xunit;

// The stand-in's scene is one for the process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoreKeeperTests
{
	[Fact]
	public void ShowsAChangedScoreAndTogglesPauseOnlyInPlay()
	{
		Engine.Clear();
		GameObject go = new GameObject("Score");
		go.tag = "SCORE";
		ScoreKeeper score = go.AddComponent<ScoreKeeper>();
		score.scoreLabel = go.AddComponent<UILabel>();

		score.ScorePoints = 300;
		score.scoreChanged = true;
		Engine.Step();
		Assert.Equal("300", score.scoreLabel.text);
		Assert.False(score.scoreChanged);

		Input.buttons.Add("Cancel");
		Engine.Step();
		Engine.Step();
		Assert.True(score.paused);
		Input.buttons.Clear();
		Engine.Step();
		Input.buttons.Add("Cancel");
		Engine.Step();
		Assert.False(score.paused);

		score.intro = true;
		Input.buttons.Clear();
		Engine.Step();
		Input.buttons.Add("Cancel");
		Engine.Step();
		Assert.False(score.paused);
		score.intro = false;
		score.gameOver = true;
		Input.buttons.Clear();
		Engine.Step();
		Input.buttons.Add("Cancel");
		Engine.Step();
		Assert.False(score.paused);
	}
}
