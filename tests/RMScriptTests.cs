using System.Collections.Generic;
using System.Globalization;
using Xunit;

// One class: the host stand-in keeps one map at a time, so these run one after another.
public class RMScriptTests {

  private static void Run(string scenarioFile, string playerLevel) {
    RandomMap.VariableSet("scenarioFile", scenarioFile);
    RandomMap.VariableSet("playerLevel", playerLevel);
    new RMScript().Main();
  }

  /// <summary>
  /// List.Find gives the first trigger with that name, or null when none has it, which the
  /// Assert.Null checks rely on.
  /// </summary>
  private static Trigger Find(string name) {
    return RandomMap.Triggers.Find(t => t.mName == name);
  }

  [Fact]
  public void MainLoadsTheScenarioOrStops() {
    Run("", "20");
    Assert.Equal("Failed to load. Invalid scenarioFile.", RandomMap.StatusText);
    Assert.Empty(RandomMap.Triggers);

    // The second run starts from empty lists, so the triggers and objects checked below come from
    // this run alone.
    Run("scenario.txt", "20");
    Assert.Equal("Done.", RandomMap.StatusText);
    PlacedObject landmark = Assert.Single(RandomMap.Objects);
    Assert.Equal("Eg_Bldg_Landmark", landmark.mUnit);
    Assert.Equal("questTargets", landmark.mClass.mName);
  }

  [Fact]
  public void PlayerLevelGivesTheTierWithinItsBounds() {
    // Each pair is a playerLevel and the tier the tracking trigger must set; UtilsGT_PreInit
    // clamps the level before it divides.
    foreach (string[] levelTier in new string[][] { new string[] { "32", "2" }, new string[] { "99", "4" }, new string[] { "3", "0" } }) {
      Run("scenario.txt", levelTier[0]);
      Trigger tracking = Find("UtilsGT_TRACKING_1001");
      Assert.True(tracking.mActive && tracking.mRunImmediately);
      Assert.Equal(new List<string> { "QuestVarSet(\"GT_PlayerTier\", " + levelTier[1] + ")" }, tracking.mEffects);
    }
  }

  [Fact]
  public void DamageChangeComesFirstThenTheFirstWaveGoesFromLandmarksToStarts() {
    Run("scenario.txt", "20");
    string[] units = { "NPC_Badari_Spearman", "NPC_Badari_Axeman", "NPC_Badari_WarLeader", "NPC_Badari_Slinger" };
    for (int i = 0; i < 4; i++) {
      Trigger change = Find("UtilsCT_TRIGGER_" + (1001 + i));
      // Trigger IDs are indexes into Triggers, so a lower ID means the damage change was created
      // before the first wave.
      Assert.True(change.mActive && change.mRunImmediately && change.mID < Find("UtilsWA_WAVE_1001_TRIGGER_0").mID);
      // Describe quotes strings and formats numbers with the invariant culture, so -0.2 prints
      // with a dot.
      Assert.Equal("ModifyUnitDPS(2, \"" + units[i] + "\", \"" + (i == 3 ? "Ranged" : "Melee") + "\", -0.2, -0.2, -0.2, -0.2)", Assert.Single(change.mEffects));
    }

    HashSet<string> spawns = new HashSet<string>();
    HashSet<string> targets = new HashSet<string>();
    for (int i = 0; i < 26; i++) {
      Trigger wave = Find("UtilsWA_WAVE_1001_TRIGGER_" + i);
      // Timer uses the float seconds; for example, i = 2 gives 66, which prints as "Timer(66)".
      Assert.Equal(new List<string> { "Timer(" + 33 * i + ")" }, wave.mConditions);
      // Splitting on quotes makes piece 3 the deploy location and piece 1 of ArmyMove the target.
      string spawn = wave.mEffects[0].Split('"')[3];
      string target = wave.mEffects[1].Split('"')[1];
      // The army ID is 0, the index CreateArmy returns when this wave's army is the first one in
      // Armies.
      Assert.Equal(new List<string> { "ArmyDeploy(2, 0, \"NPC_Badari_Spearman\", \"" + spawn + "\", 3, \"true\")", "ArmyMove(2, 0, \"" + target + "\", \"true\")" }, wave.mEffects);
      spawns.Add(spawn);
      targets.Add(target);
    }
    Assert.Null(Find("UtilsWA_WAVE_1001_TRIGGER_26"));
    // Player3 and Player4, then Player1 and Player2 of stubs/scenario.txt, each picked per wave.
    Assert.Equal(new HashSet<string> { "135,0,405", "405,0,135" }, spawns);
    // Over 26 random picks both locations are expected to show up; RandInt never returns the list
    // count, so no index runs past the end.
    Assert.Equal(new HashSet<string> { "135,0,135", "405,0,405" }, targets);
  }

  [Fact]
  public void FirstCampWaitsForTheTowersAndSpawnsUntilTheAttackEnds() {
    Run("scenario.txt", "20");
    Trigger move = Find("UtilsCA_CAMPL_1001_TRIGGER_MOVE");
    Trigger spawn = Find("UtilsCA_CAMPL_1001_TRIGGER_SPAWN");
    Trigger start = Find("UtilsCA_CAMPL_1001_TRIGGER_START");

    Assert.True(start.mActive);
    Assert.Equal(new List<string> { "Timer(300)", "PlayerUnitCount(1, \"Eg_Bldg_GuardTower\", \">=\", 6)" }, start.mConditions);
    Assert.Equal(new List<string> { "FireEvent(" + spawn.mID + ")" }, start.mEffects);

    Assert.False(spawn.mActive);
    Assert.True(spawn.mLoop);
    Assert.Equal(0, spawn.mPriority);
    Assert.Equal(new List<string> { "Timer(11)", "PlayerUnitCount(2, \"NPC_Badari_Slinger\", \"<\", 6)", "PlayerPopulation(2, \"<\", 180)", "QuestVarCheck(\"ATTACK_COMPLETE\", \"==\", 0)" }, spawn.mConditions);
    string[] deploy = spawn.mEffects[0].Split('"');
    // A trigger location reads "x,0,z", so splitting on ",0," leaves the x and z meters.
    string[] point = deploy[3].Split(",0,");
    foreach (string meters in point) {
      // Divides by 540, the map width in meters that the test assumes; for example, 81 m gives
      // 0.15, which lies within 0.05 to 0.2.
      float fraction = float.Parse(meters, CultureInfo.InvariantCulture) / 540f;
      Assert.InRange(fraction, 0.05f, 0.2f);
    }
    Assert.Equal("NPC_Badari_Slinger", deploy[1]);
    Assert.Equal("FireEvent(" + move.mID + ")", spawn.mEffects[1]);
    Assert.Equal("270,0,270", move.mEffects[0].Split('"')[1]);

    // The axeman camps count and deploy the unit the waves and the damage change name.
    Assert.Contains("PlayerUnitCount(2, \"NPC_Badari_Axeman\", \"<\", 6)", Find("UtilsCA_CAMPL_1003_TRIGGER_SPAWN").mConditions);
    Assert.Equal(4, Find("UtilsCA_CAMPL_1014_TRIGGER_SPAWN").mPriority);
    Assert.Null(Find("UtilsCA_CAMPL_1019_TRIGGER_SPAWN"));

    Trigger end = Find("UtilsAH_ATTACK_COMPLETE");
    // The timer for this trigger runs 900 seconds; it then sets ATTACK_COMPLETE to 1, and that
    // ends the spawn trigger's "== 0" condition.
    Assert.Equal(new List<string> { "Timer(900)" }, end.mConditions);
    Assert.Equal(new List<string> { "QuestVarSet(\"ATTACK_COMPLETE\", 1)" }, end.mEffects);
  }
}
