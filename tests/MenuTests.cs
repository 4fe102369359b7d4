/*
 * Drives the menu scene with GameTest commands and checks sprite names, labels and saved values
 * for starter units, party editing, unit details and ratings. One test runs the built program
 * twice as a child process over one prefs file to show that units and parties are read back.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Reads the sprite name of a named UI object; GameObject.Find returning null makes this throw.
	/// </summary>
	static string Sprite(string name) { return GameObject.Find(name).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void NewPlayerOwnsSixStartersInPartyOne() {
		StartGame();
		// Starter units 1 to 6 fill both the unit list and the six party slots in order.
		for (int i = 1; i <= 6; i++) {
			Assert.Equal("icon_unit_" + i, Sprite("unit_icon_" + i));
			Assert.Equal("icon_unit_" + i, Sprite("party_sprite[" + i + "]"));
		}
		// A new save records start-game 1, BGM on and a seven-character user id.
		Assert.Equal(1, SaveManager.LoadStartGame());
		Assert.Equal(1, SaveManager.LoadBgm());
		Assert.Equal(7, SaveManager.LoadUserId().Length);
	}

	[Fact]
	public void TapTogglesPartyAndLongPressShowsUnit() {
		StartGame();
		// Tapping unit 4 in party 1 removes it: total cost drops from 25 to 21, since its status
		// line shows cost 4, and slot 4 shows empty.
		Assert.Contains("party_label: 队伍1 总卡耗:21", Run("tap MenuManager SelectCharaterIcon 4 false"));
		Assert.Equal("icon_empty", Sprite("party_sprite[4]"));
		// In party 3 the same tap adds unit 4, which lands in slot 1.
		Run("tap MenuManager SelectPartyButton 3", "tap MenuManager SelectCharaterIcon 4 false");
		Assert.Equal(3, MenuManager.party_num);
		Assert.Equal(4, PlayerManager.GetUnitParty(PlayerManager.GetPartyId(), 1).TotalUnitId);

		// Holding the icon for one second opens the unit panel and sets both last-shown counters
		// to 4.
		string shown = Run("hold unit_icon_4 1");
		Assert.Contains("shown: unit_panel", shown);
		Assert.Contains("unit_name_label: 红之斗士 ★", shown);
		Assert.Contains("unit_status_label: HP:26 攻击:8 回复:3 卡耗:4 | 魔法师", shown);
		Assert.Contains("skill_name_label[2]: 热情3", shown);
		Assert.Contains("skill_cost_label[1]: 消耗：红魔力:4", shown);
		Assert.Contains("unit_about_label: 红之斗士 | 喜欢战斗的斗士。 | 来打一场吧!", shown);
		Assert.Equal(4, C.last_total_unit_id);
		Assert.Equal(4, C.last_total_unit_status_id);
	}

	// Two runs of the program on one save file: the second reads the units and parties back.
	[Fact]
	public void UnitsAndPartiesSurviveARestart() {
		// A separate prefs file is used here, shared only by the child runs; finally deletes it
		// even when an assert fails.
		string prefs = Path.Combine(Path.GetTempPath(), "restart_" + System.Guid.NewGuid() + ".json");
		try {
			// The first run removes unit 2 from party 1 and adds unit 5 to party 2; the second run
			// only prints the scene.
			RunProgram(prefs, "tap MenuManager SelectCharaterIcon 2 false\ntap MenuManager SelectPartyButton 2\ntap MenuManager SelectCharaterIcon 5 false\n");
			string shown = RunProgram(prefs, "show\n");
			Assert.Contains("party_sprite[2] [icon_empty]", shown);
			Assert.Contains("party_sprite[6] [icon_unit_6]", shown);
			Assert.Contains("unit_icon_6 [icon_unit_6]", shown);
			Assert.Contains("party_label: 队伍1 总卡耗:22", shown);
			Assert.Contains("party_label: 队伍2 总卡耗:5", RunProgram(prefs, "tap MenuManager SelectPartyButton 2\n"));
		} finally {
			File.Delete(prefs);
		}
	}

	/// <summary>
	/// Starts Example.dll with PLAYERPREFS_PATH set to the given file, writes the input and closes
	/// stdin so the program sees end of input, reads all output before waiting, and fails on a
	/// nonzero exit code.
	/// </summary>
	static string RunProgram(string prefs, string input) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
		};
		start.Environment["PLAYERPREFS_PATH"] = prefs;
		using Process program = Process.Start(start);
		program.StandardInput.Write(input);
		program.StandardInput.Close();
		string output = program.StandardOutput.ReadToEnd();
		program.WaitForExit();
		Assert.Equal(0, program.ExitCode);
		return output;
	}

	[Fact]
	public void RatingShowsAverageAndReopensAtOwnStars() {
		StartGame();
		foreach (int star in new[] { 1, 2 }) {
			// Two other users rate unit 4 with 1 and 2 stars, and the player saves 5; with that
			// data star sprite 3 shows center and star 4 shows background.
			new NCMB.NCMBObject("unit_evaluation") { ["unit_id"] = 4, ["user_id"] = "other" + star, ["star"] = star }.SaveAsync();
		}
		DataBaseManager.Instance.SaveEvaluation(4, string.Empty, 5);
		Run("wait 0.1", "hold unit_icon_4 1");
		string shown = Run("tap EvaluationManager SelectEvaluationButton", "wait 0.5");
		Assert.Contains("shown: evaluation_panel", shown);
		Assert.Contains("evaluation_other_label: 红之斗士 | 喜欢战斗的斗士。 | 来打一场吧!", shown);
		Assert.Equal("star_big_center", Sprite("other_evaluation_start_sprite[3]"));
		Assert.Equal("star_big_bg", Sprite("other_evaluation_start_sprite[4]"));
		// Two updates before the answer: both polls show the same average.
		Run("tap EvaluationManager SelectEvaluationUpdateButton", "tap EvaluationManager SelectEvaluationUpdateButton", "wait 0.5");
		Assert.Equal("star_big_center", Sprite("other_evaluation_start_sprite[3]"));

		// The write panel opens at the player's own 5 stars.
		Run("tap EvaluationManager SelectEvaluationWriteButton");
		Assert.Equal("star_big_center", Sprite("evaluation_input_star_sprite[5]"));
	}
}
