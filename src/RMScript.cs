/*
 * Builds a wave-defence scenario: Main loads the map named by the "scenarioFile" variable, weakens
 * four enemy unit types of player 2, queues timed attack waves, and registers camps that only
 * start once player 1 reaches set unit counts. Camp spawning is assembled from triggers by
 * Core_MakeCampAtLoc, which creates an army, an optional factory, optional move and loop triggers,
 * a repeating spawn trigger and an optional delayed start trigger. Every trigger condition and
 * effect call attaches to the most recently created trigger, so the order of CreateTrigger calls
 * decides where each condition lands. m_CurrentCampIndex ties each camp's army and trigger names
 * together and advances once per camp.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap {

  /// <summary>
  /// Becomes part of every army, object and trigger name built in Core_MakeCampAtLoc, so the first
  /// camp's names all carry 1001, the next 1002, and so on.
  /// </summary>
  private int m_CurrentCampIndex = 1001;
  private int m_CurrentGroupIndex = 1001;
  private int m_CurrentForceCompleteIndex = 1;
  private int m_CurrentObjectIndex = 1;
  private int m_CurrentAreaIndex = 1;
  /// <summary>
  /// Population cap for the spawning player; spawn triggers stop firing while that player is at or
  /// above 180.
  /// </summary>
  private int m_MaxPopAllowed = 180;

  public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
  public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();
  private Class playerGroupingClass = new Class("player Grouping");
  private string m_PopupTextResourceBonus = "{61954}";

  private int m_CurrentCTTriggerIndex = 1001;  // Current CT Trigger index.
  private int m_CurrentCHTriggerIndex = 1001; // Current CH Trigger index.

  private int m_TechStatusActive = 2;
  private int m_TechStatusObtainable = 1;

  /// <summary>
  /// Eight entries, one per row of the eight-row age tables below.
  /// </summary>
  private int[] m_TechData_Start = new int[8] { 74, 113, 780, 833, 1916, 1420, 1576, 2364 };

  private int[,] m_TechData_Age = new int[8, 3]
  {
    { 0, 1, 2 },
    { 110, 111, 112 },
    { 773, 774, 775 },
    { 830, 831, 832 },
    { 1917, 1918, 1919 },
    { 1483, 1418, 1419 },
    { 1573, 1574, 1575 },
    { 2365, 2366, 2367 }
  };

  private int[,] m_TechData_ChampionAge = new int[8, 3]
  {
    { 0, 1498, 1179 },
    { 110, 111, 112 },
    { 1777, 1499, 1181 },
    { 1757, 1500, 1180 },
    { 1917, 1992, 1993 },
    { 1483, 1501, 1505 },
    { 1744, 1646, 1648 },
    { 2365, 2467, 2468 }
  };

  /// <summary>
  /// Entries of -1 mark slots with no value; only two rows hold any.
  /// </summary>
  private int[,] m_TechData_DummyAge = new int[8, 3]
  {
    { -1, -1, -1 },
    { 442, 443, 444 },
    { -1, -1, -1 },
    { -1, -1, -1 },
    { -1, -1, -1 },
    { 1484, -1, -1 },
    { -1, -1, -1 },
    { -1, -1, -1 }
  };


  /// <summary>
  /// Returns early with a failure status if no scenario file is named, before any terrain, scenario
  /// or trigger work is done.
  /// </summary>
  public override void Main() {
    UtilsGT_PreInit();

    RandomMap.SetStatusText("", 0.01f);

    string scenarioFileName = RandomMap.VariableGet("scenarioFile", "");

    if (string.IsNullOrEmpty(scenarioFileName)) {
      RandomMap.SetStatusText("Failed to load. Invalid scenarioFile.", 1f);
      return;
    }

    GetTerrain("Egyptian Sand");

    RandomMap.InitializeFromScenario(scenarioFileName);
    RandomMap.SetSkipBeautify(true);

    Class questTargetClass = new Class("questTargets");
    ClassDistanceConstraint questTargetConstraint = new ClassDistanceConstraint("quest target constraint", questTargetClass, 30.0f);
    // Externally defined objects are placed into the questTargets class before the scenario is
    // hooked into the greater-terrain helpers.
    PlaceExternalObjects(questTargetClass, 0f);

    /* Hook The Scenario into Greater Terrain. */
    UtilsGT_Init();

    List<string> mainLandmarkSpawnLists = new List<string>();

    mainLandmarkSpawnLists.Add(UtilsAH_ConvertAreaToTriggerString("Player3"));
    mainLandmarkSpawnLists.Add(UtilsAH_ConvertAreaToTriggerString("Player4"));

    List<string> most_distant_start_locations = new List<string>();
    most_distant_start_locations.Add(UtilsAH_ConvertAreaToTriggerString("Quest_Area_B"));

    // Upper River Locations List
    List<string> upper_river_locations = new List<string>();
    upper_river_locations.Add(UtilsAH_ConvertAreaToTriggerString("Quest_Area_A"));
    upper_river_locations.Add(UtilsAH_ConvertAreaToTriggerString("Quest_Area_C"));
    upper_river_locations.Add(UtilsAH_ConvertAreaToTriggerString("Quest_Area_D"));

    // Holds the three upper-river areas plus both player areas, five entries, so waves using it
    // draw from a wider set than either list alone.
    List<string> dummy_locations = new List<string>();
    dummy_locations.Add(UtilsAH_ConvertAreaToTriggerString("Quest_Area_A"));
    dummy_locations.Add(UtilsAH_ConvertAreaToTriggerString("Quest_Area_C"));
    dummy_locations.Add(UtilsAH_ConvertAreaToTriggerString("Quest_Area_D"));
    dummy_locations.Add(UtilsAH_ConvertAreaToTriggerString("Player1"));
    dummy_locations.Add(UtilsAH_ConvertAreaToTriggerString("Player2"));

    // Player Starting Locations List
    List<string> all_start_locations = new List<string>();
    all_start_locations.Add(UtilsAH_ConvertAreaToTriggerString("Player1"));
    all_start_locations.Add(UtilsAH_ConvertAreaToTriggerString("Player2"));

    // Set all military units to do slightly less DPS:
    float l_dps_change = -0.2f;
    // The same -0.2 change is passed for all four per-call values on each of the four Badari unit
    // types of player 2.
    UtilsCT_ModifyUnitMeleeDPS(2, "NPC_Badari_Spearman", l_dps_change, l_dps_change, l_dps_change, l_dps_change);
    UtilsCT_ModifyUnitMeleeDPS(2, "NPC_Badari_Axeman", l_dps_change, l_dps_change, l_dps_change, l_dps_change);
    UtilsCT_ModifyUnitMeleeDPS(2, "NPC_Badari_WarLeader", l_dps_change, l_dps_change, l_dps_change, l_dps_change);
    UtilsCT_ModifyUnitRangedDPS(2, "NPC_Badari_Slinger", l_dps_change, l_dps_change, l_dps_change, l_dps_change);

    //Run Initial Timed Waves

    UtilsWA_SpawnWave(0f, 2, "NPC_Badari_Spearman", 3, 26, 33.0f, all_start_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(50f, 2, "NPC_Badari_Spearman", 3, 26, 31.0f, upper_river_locations, mainLandmarkSpawnLists);

    UtilsWA_SpawnWave(180f, 2, "NPC_Badari_Axeman", 2, 16, 44f, all_start_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(180f, 2, "NPC_Badari_Spearman", 4, 16, 44f, all_start_locations, mainLandmarkSpawnLists);

    UtilsWA_SpawnWave(240f, 2, "NPC_Badari_Axeman", 2, 14, 44f, all_start_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(240f, 2, "NPC_Badari_Spearman", 4, 14, 44f, all_start_locations, mainLandmarkSpawnLists);

    UtilsWA_SpawnWave(295f, 2, "NPC_Badari_Spearman", 6, 1, 4f, all_start_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(295f, 2, "NPC_Badari_WarLeader", 2, 1, 4f, all_start_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(300f, 2, "NPC_Badari_Spearman", 10, 1, 4f, all_start_locations, mainLandmarkSpawnLists);

    UtilsWA_SpawnWave(240f, 2, "NPC_Badari_Axeman", 2, 10, 61, upper_river_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(240f, 2, "NPC_Badari_Slinger", 4, 10, 61, upper_river_locations, mainLandmarkSpawnLists);

    UtilsWA_SpawnWave(475f, 2, "NPC_Badari_Spearman", 6, 3, 5f, all_start_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(479f, 2, "NPC_Badari_WarLeader", 4, 1, 0f, all_start_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(494f, 2, "Eg_Cav_WarElephant", 1, 1, 0f, all_start_locations, mainLandmarkSpawnLists);

    UtilsWA_SpawnWave(600f, 2, "NPC_Badari_Spearman", 6, 1, 0, all_start_locations, mainLandmarkSpawnLists);

    UtilsWA_SpawnWave(660f, 2, "NPC_Badari_Spearman", 2, 9, 21, dummy_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(660f, 2, "NPC_Badari_Axeman", 2, 9, 21, dummy_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(660f, 2, "NPC_Badari_Slinger", 1, 9, 21, dummy_locations, mainLandmarkSpawnLists);

    UtilsWA_SpawnWave(720f, 2, "NPC_Badari_Spearman", 5, 2, 4f, all_start_locations, mainLandmarkSpawnLists);
    UtilsWA_SpawnWave(732f, 2, "Eg_Cav_WarElephant", 1, 2, 10f, all_start_locations, mainLandmarkSpawnLists);

    // Random Camps
    // AddConditionalCamp(MilitaryUnit, Time, Interval, Count, CheckCount, CheckType)
    //  - If player 1 has at least CheckCount of CheckType,
    //     then spawn a new camp of MilitaryUnit triggered at Time and then every Interval until it has Count
    AddConditionalCamp("NPC_Badari_Slinger", 300f, 11f, 6, 6, "Eg_Bldg_GuardTower");
    AddConditionalCamp("NPC_Badari_Spearman", 300f, 11f, 6, 12, "Eg_Inf_Axeman");
    AddConditionalCamp("NPC_Badari_Axeman", 300f, 11f, 6, 12, "Eg_Arc_Slinger");
    AddConditionalCamp("Eg_Cav_CamelRider", 300f, 41f, 3, 16, "Eg_Inf_Spearman");

    AddConditionalCamp("NPC_Badari_Slinger", 480f, 17f, 10, 12, "Eg_Bldg_GuardTower");
    AddConditionalCamp("NPC_Badari_Spearman", 480f, 18f, 10, 24, "Eg_Inf_Axeman");
    AddConditionalCamp("NPC_Badari_Axeman", 480f, 19f, 10, 24, "Eg_Arc_Slinger");
    AddConditionalCamp("Eg_Cav_WarElephant", 480f, 61f, 1, 1, "Eg_Bldg_Fortress");

    AddConditionalCamp("NPC_Badari_Slinger", 600f, 21f, 14, 18, "Eg_Bldg_GuardTower");
    AddConditionalCamp("NPC_Badari_Spearman", 600f, 23f, 14, 30, "Eg_Inf_Axeman");
    AddConditionalCamp("NPC_Badari_Axeman", 600f, 25f, 14, 30, "Eg_Arc_Slinger");
    AddConditionalCamp("Eg_Cav_WarElephant", 600f, 61f, 2, 3, "Eg_Bldg_Fortress");

    // Example with the thresholds below: if player 1 has 75 units of this type when the 720 start
    // triggers check, the camel camps needing 60 and 70 begin spawning while the one needing 90
    // does not; the elephant camp needing 65 begins and those needing 85 and 100 do not.
    AddConditionalCamp("Eg_Cav_CamelRider", 720f, 10f, 6, 60, "LogicalTypeNeededForVictory");
    AddConditionalCamp("Eg_Cav_CamelRider", 720f, 5f, 16, 70, "LogicalTypeNeededForVictory");
    AddConditionalCamp("Eg_Cav_CamelRider", 720f, 5f, 30, 90, "LogicalTypeNeededForVictory");
    AddConditionalCamp("Eg_Cav_WarElephant", 720f, 20f, 2, 65, "LogicalTypeNeededForVictory");
    AddConditionalCamp("Eg_Cav_WarElephant", 720f, 10f, 3, 85, "LogicalTypeNeededForVictory");
    AddConditionalCamp("Eg_Cav_WarElephant", 720f, 5f, 5, 100, "LogicalTypeNeededForVictory");

    UtilsAH_SetAttackComplete(900.0f);

    RandomMap.SetStatusText("Done.", 1f);
  }
  private void AddConditionalCamp(string strUnitType, float nStartDelay, float nSpawnInterval, int nMaintainCount, int CheckCount, string strCheckUnit) {
    // Player 2 owns every conditional camp, all aimed at "270,0,270"; the two RandFloat values are
    // drawn once here, each between 0.05 and 0.2, so they differ from camp to camp but stay fixed
    // for a camp's lifetime.
    UtilsCA_MakeCampAtLoc(2, null, strUnitType, nStartDelay, nSpawnInterval, "270,0,270", null, RandomMap.RandFloat(0.05f, 0.2f), RandomMap.RandFloat(0.05f, 0.2f), null, nMaintainCount);
    // Added after the camp call, so it goes to the last trigger created there, the start trigger:
    // the camp only starts spawning once player 1 owns at least CheckCount of strCheckUnit.
    TriggerCondition_PlayerUnitCount(1, strCheckUnit, ">=", CheckCount);
  }
  /// <summary>
  /// Returns the ID of the repeating spawn trigger, not the start trigger, so callers can reference
  /// the loop itself.
  /// </summary>
  private int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID) {
    float x, z;
    string army_action_name = "UtilsCA_CAMPL_";
    string ARMY_ACTION_DEFAULT_HANDLING = "true";

    string forcesLocString = null;

    int army_loop_trigger = -1;
    int move_trigger = -1;

    int spawnLoopTriggerID = -1; // used for repeated spawning
    int armyID;
    // Army holding the placed factory
    int factoryArmyID = -1;

    // Passing -1 makes a fresh army, e.g. "UtilsCA_CAMPL_1001_ARMY_DEPLOY" for the first camp; any
    // other value reuses an existing army for the deployed units.
    armyID = nPredefinedArmyID;
    if (armyID == -1) {
      armyID = CreateArmy(playerID, army_action_name + m_CurrentCampIndex + "_ARMY_DEPLOY");
    }

    if (!string.IsNullOrEmpty(strFactoryUnit)) {
      // if a factory unit was specified, create that unit first
      ObjectDef spawnerDef = new ObjectDef(army_action_name + m_CurrentCampIndex + "_FACTORY");
      spawnerDef.AddItem(strFactoryUnit, 1, 0f);
      spawnerDef.SetMinDistance(minFactoryDistance);
      spawnerDef.SetMaxDistance(maxFactoryDistance);
      spawnerDef.AddToClass(cSpawnerClass);
      if (factoryConstraints != null) {
        // If we have factory constraint, add them all
        foreach (Constraint c in factoryConstraints) {
          spawnerDef.AddConstraint(c);
        }
      }
      // The factory's real position is read back after placement, because the min/max distances
      // and constraints may put it away from locX/locZ; units then deploy where it actually
      // stands.
      spawnerDef.PlaceAtLoc(playerID, locX, locZ, 1);
      GetUnitPosition(spawnerDef.GetUnitPlacedOfPlayer(playerID), out x, out z);

      forcesLocString = GetTriggerLocationString(x, z);

      // The factory lives in its own army, separate from the deploy army, so the spawn condition
      // below can track it alone.
      factoryArmyID = CreateArmy(playerID, army_action_name + m_CurrentCampIndex + "_ARMY_SPAWN");
      AddUnitsToArmy(playerID, factoryArmyID, spawnerDef.mID);
    } else {
      // if no factory unit was specified, don't try to create one 
      x = XFractionToMeters(locX);
      z = ZFractionToMeters(locZ);

      forcesLocString = GetTriggerLocationString(x, z);
    }

    if (!string.IsNullOrEmpty(strCampGrouping)) {
      // if a grouping was specified, spawn one at the origin location for this camp
      UtilsAH_AddGrouping(playerID, strCampGrouping, x + offsetX, z + offsetZ, army_action_name, m_CurrentCampIndex, bRotate);
    }

    if (!string.IsNullOrEmpty(strTargetLoc)) {
      if (bForceArmy) {
        // With bForceArmy, a looping timer trigger re-sends the whole army to the target every
        // nLoopDelay seconds.
        army_loop_trigger = CreateTrigger(army_action_name + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
        TriggerCondition_Timer(nLoopDelay);
        TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, ARMY_ACTION_DEFAULT_HANDLING);
      }

      move_trigger = CreateTrigger(army_action_name + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false); // Trigger that forces the sending of the units in an army to a target location.
      // The loop trigger's ID is handed to this move effect; it is -1 when bForceArmy is false.
      TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, ARMY_ACTION_DEFAULT_HANDLING, army_loop_trigger);
    }

    // Created after the move and loop triggers, so the conditions and effects that follow all
    // attach to this spawn trigger.
    spawnLoopTriggerID = CreateTrigger(army_action_name + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);

    // Short intervals get priority 4: an interval of 5 qualifies, 5.1 does not.
    if (nSpawnInterval <= 5f) {
      SetTriggerPriority(4);
    }

    TriggerCondition_Timer(nSpawnInterval);
    if (factoryArmyID > -1) {
      // Spawning is tied to the factory army staying within 10 of the point it was placed at.
      TriggerCondition_ArmyDistanceToPoint(playerID, factoryArmyID, forcesLocString, "<", 10f);
    }
    // A MaintainCount of 0 or less adds no cap, so the camp keeps spawning on every interval while
    // the other conditions hold.
    if (MaintainCount > 0) {
      TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount); // This checks to see if the player has less than N Units in his names List.
    }

    // An empty or null quest variable name skips this check entirely.
    if (!string.IsNullOrEmpty(strReqQuestVar)) {
      TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0); // only make the camp if the ReqQuestVar was 0.
    }

    TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed); // only make the camp if the player is below the allowed population

    // All camps share this gate, so every spawn loop stops once ATTACK_COMPLETE is nonzero.
    TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

    // Each firing deploys one unit at the camp location into the deploy army.
    TriggerEffect_ArmyDeploy(playerID, armyID, strDeployUnit, forcesLocString, 1, ARMY_ACTION_DEFAULT_HANDLING);

    if (move_trigger > -1) {
      // Firing the move trigger after each deploy sends the new unit along with the army toward
      // the target.
      TriggerEffect_FireEvent(move_trigger);
    }

    //
    // Trigger management, to throttle and control the overall flow of spawning 
    //

    // if a starting delay is specified, create an initialiser that waits that long before firing the actual spawning
    if (nStartDelay > 0f) {
      // Disables the spawn trigger, the latest created, so it cannot run until the start trigger
      // below fires it after nStartDelay; with no delay it stays as created.
      SetTriggerActive(false);

      // Created last, so any condition a caller adds after this method returns attaches to this
      // start trigger rather than to the spawn loop.
      CreateTrigger(army_action_name + m_CurrentCampIndex + "_TRIGGER_START", true, false);
      TriggerCondition_Timer(nStartDelay);

      TriggerEffect_FireEvent(spawnLoopTriggerID);
    }

    // Incremented only after every name has been built, so all pieces of one camp share the same
    // number.
    m_CurrentCampIndex++;
    return spawnLoopTriggerID;
  }

  private int _gtCurrentTrackingIndex = 1001;
  /// <summary>
  /// Together with the starting level of 20 and maximum of 40, five levels per tier give four tiers
  /// between start and maximum.
  /// </summary>
  private readonly int _gtLevelsPerTier = 5;
  private readonly int _gtMaxPlayerLevel = 40;
  /// <summary>
  /// The HP and both DPS arrays each hold five values, so one tier index selects a matching HP,
  /// melee and ranged value.
  /// </summary>
  private readonly float[] _gtNuggetHp = new float[5] { 150f, 180f, 225f, 450f, 700f };
  private readonly float[] _gtNuggetMeleeDps = new float[5] { .18f, .18f, .27f, .55f, .70f };
  private readonly float[] _gtNuggetRangedDps = new float[5] { .15f, .15f, .27f, .55f, .70f };
  private readonly string _gtPlayerTier = "GT_PlayerTier";
  private readonly int _gtStartingPlayerLevel = 20;
}
