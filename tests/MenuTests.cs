/*
 * Drives the menu scene through the Play runner and checks what its panels, settings texts, sound
 * toggle, exit paths and helpers print or return. The settings cycle in both directions and wrap
 * at their ends. Difficulty moves over easy, medium and hard, goals over 5, 7 and 9, and minutes
 * over 1, 3 and 5, starting from easy, 5 and 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
	static string[] Panels(string output)
	{
		// Each line is trimmed before the prefix check, so indented panel lines count, and the
		// output order is kept for exact comparisons.
		return output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("panel ")).ToArray();
	}

	[Fact]
	public void SplashScreenHidesAfterSplashTime()
	{
		// The splash panel is still up at 2.9 s and gone by 3.1 s.
		Assert.True(Shows(Run("wait 2.9", "show"), "panel SplashPanel"));
		Assert.False(Shows(Then("wait 0.2", "show"), "panel SplashPanel"));
	}

	[Fact]
	public void MenuCanvasShowsItsFirstPanelAndSwitchesPanels()
	{
		Assert.Equal(new[] { "panel SplashPanel", "panel MainPanel" }, Panels(Run("wait 0.1", "show")));
		Assert.Equal(new[] { "panel SplashPanel", "panel SettingsPanel", "panel InstructionPanelEasy" },
			Panels(Then("click MenuCanvas.SwitchToPanel SettingsPanel", "click MenuCanvas.ShowPanel InstructionPanelEasy", "show")));
		Then("click MenuCanvas.HideCurrentPanel");
		Assert.False(Find<MenuCanvas>().IsAnyPanelOpen());
		// ShowPanel does not track its panel, so switching leaves it visible.
		Assert.Equal(new[] { "panel SplashPanel", "panel MainPanel", "panel InstructionPanelEasy" },
			Panels(Then("click MenuCanvas.SwitchPanel MainPanel", "show")));
		Assert.True(Find<MenuCanvas>().IsAnyPanelOpen());
	}

	[Fact]
	public void SettingsCycleBothWaysWithPolishLabelsAndOutliveTheMatch()
	{
		// From the defaults, -1 wraps the difficulty to hard, and +1 gives 7 goals and 3 minutes.
		string output = Run("wait 0.1", "click MatchSettings.ChangeDifficultyLevel -1", "click MatchSettings.ChangeMaxGoals 1",
			"click MatchSettings.ChangeMaxMinutes 1", "show");
		Assert.True(Shows(output, "text DifficultyLevelText = trudny"));
		Assert.True(Shows(output, "text MaxGoalsText = 7 bramek"));
		Assert.True(Shows(output, "text MaxMinutesText = 3 minuty"));
		// From hard, +2 passes easy and lands on medium. From 7 goals, two -1 steps go to 5 and
		// then wrap to 9. From 3 minutes, two -1 steps go to 1 and then wrap to 5. The values
		// survive a trip to the match and back, and only one GameDataManager exists afterwards.
		output = Then("click MatchSettings.ChangeDifficultyLevel 2", "click MatchSettings.ChangeMaxGoals -1", "click MatchSettings.ChangeMaxGoals -1",
			"click MatchSettings.ChangeMaxMinutes -1", "click MatchSettings.ChangeMaxMinutes -1",
			"click Instruction.LoadLevel Match", "wait 0.1", "click MatchManager.ReturnToMenu", "wait 0.1", "show");
		Assert.True(Shows(output, "text DifficultyLevelText = normalny"));
		Assert.True(Shows(output, "text MaxGoalsText = 9 bramek"));
		Assert.True(Shows(output, "text MaxMinutesText = 5 minut"));
		Assert.Single(Object.FindObjectsOfType<GameDataManager>());
	}

	[Theory]
	[InlineData(0, "InstructionPanelEasy")]
	[InlineData(1, "InstructionPanelMedium")]
	[InlineData(2, "InstructionPanelHard")]
	public void StartLevelOpensTheInstructionsAndPlayLoadsTheChosenMatch(int steps, string panel)
	{
		// Waiting 3.1 s clears the splash, so the chosen level's instruction panel is the only one
		// left. The +1 steps then give a 3:00 clock and seven goals in the match.
		Assert.Equal(new[] { "panel " + panel }, Panels(Run("wait 3.1", "click MatchSettings.ChangeDifficultyLevel " + steps,
			"click MatchSettings.ChangeMaxGoals 1", "click MatchSettings.ChangeMaxMinutes 1", "click Instruction.StartLevel Match", "show")));
		string output = Then("click Instruction.LoadLevel Match", "wait 0.1", "show");
		Assert.True(Shows(output, "scene Match"));
		Assert.True(Shows(output, "text MatchTimeText = 3:00"));
		Assert.Equal(7, Find<PointManager>().maxPoints);
	}

	[Fact]
	public void SoundToggleMutesAndShowsTheVolumeItFindsAtStart()
	{
		// Muting sets the volume to 0 and plays the toggle's own sound, but leaves isOn false.
		// Back in the menu, the toggle reads the muted volume at start and shows isOn true.
		string output = Run("wait 0.1", "click SoundToggle.MuteSound true", "show");
		Assert.True(Shows(output, "volume 0"));
		Assert.True(Shows(output, "sound SoundToggle"));
		Assert.False(Find<Toggle>().isOn);
		Then("click Instruction.LoadLevel Match", "wait 0.1", "click MatchManager.ReturnToMenu", "wait 0.1");
		Assert.True(Find<Toggle>().isOn);
		Assert.True(Shows(Then("click SoundToggle.MuteSound false", "show"), "volume 1"));
	}

	[Fact]
	public void ExitQuitsFromTheButtonOrEscapeOnTheMainPanelOnly()
	{
		// Escape does not quit on the settings panel. On the main panel it quits without loading
		// any scene.
		Assert.DoesNotContain("quit", Run("wait 0.1", "click MenuCanvas.SwitchToPanel SettingsPanel", "key Escape", "wait 0.1"));
		string output = Then("click MenuCanvas.SwitchToPanel MainPanel", "key Escape", "wait 0.1", "show");
		Assert.True(Shows(output, "quit"));
		Assert.DoesNotContain("scene", output);
		Assert.True(Shows(Run("click ExitButton.ExitGame"), "quit"));
	}

	[Fact]
	public void AspectRatioAndChildTagSearch()
	{
		// Each expected ratio is the resolution divided by its greatest common divisor: 120 for
		// 1920x1080, 256 for 1024x768 and 40 for 2560x1080.
		Assert.Equal(new Vector2(16, 9), AspectRatio.GetAspectRatio(1920, 1080));
		Assert.Equal(new Vector2(4, 3), AspectRatio.GetAspectRatio(new Vector2(1024, 768)));
		// The calls with the extra true argument log the ratio and the resolution, and Capture
		// returns that printed text.
		string output = Capture(_ =>
		{
			Assert.Equal(new Vector2(16, 9), AspectRatio.GetAspectRatio(1920, 1080, true));
			Assert.Equal(new Vector2(64, 27), AspectRatio.GetAspectRatio(new Vector2(2560, 1080), true));
		});
		Assert.Contains("log: Aspect ratio is 16:9 (Resolution: 1920x1080)", output);
		Assert.Contains("(Resolution: 2560x1080)", output);

		Run("wait 0.1");
		// Tags set at run time: the search from MenuCanvas returns SettingsPanel's Transform for
		// its tag, but null for the tag on DifficultyLevelText.
		Named("SettingsPanel").tag = "Settings";
		Named("DifficultyLevelText").tag = "Label";
		Assert.Equal(Named("SettingsPanel").transform, Named("MenuCanvas").FindComponentInChildWithTag("Settings"));
		Assert.Null(Named("MenuCanvas").FindComponentInChildWithTag("Label"));
	}
}
