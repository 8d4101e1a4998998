using System;
using System.Collections.Generic;

public partial class RMScript : RandomMap {

  private int m_CurrentWaveIndex = 1001;

  /// <summary>
  /// The TerrainData for a name, made once and kept in terrainList.
  /// </summary>
  public TerrainData GetTerrain(string strName) {
    if (!terrainList.ContainsKey(strName)) {
      terrainList[strName] = new TerrainData(strName);
    }
    return terrainList[strName];
  }

  /// <summary>
  /// Reads the host variable playerLevel, holds it within the starting and maximum levels, and keeps
  /// the tier, one for every _gtLevelsPerTier levels, as the host variable _gtPlayerTier.
  /// </summary>
  private void UtilsGT_PreInit() {
    int level = int.Parse(RandomMap.VariableGet("playerLevel", _gtStartingPlayerLevel.ToString()));
    level = Math.Max(_gtStartingPlayerLevel, Math.Min(_gtMaxPlayerLevel, level));
    RandomMap.VariableSet(_gtPlayerTier, ((level - _gtStartingPlayerLevel) / _gtLevelsPerTier).ToString());
  }

  /// <summary>
  /// A trigger that sets the quest var _gtPlayerTier to the tier at once, so the scenario's own
  /// triggers can read it.
  /// </summary>
  private void UtilsGT_Init() {
    CreateTrigger("UtilsGT_TRACKING_" + _gtCurrentTrackingIndex, true, true);
    TriggerEffect_QuestVarSet(_gtPlayerTier, int.Parse(RandomMap.VariableGet(_gtPlayerTier, "0")));
    _gtCurrentTrackingIndex++;
  }

  private string UtilsAH_ConvertAreaToTriggerString(string strAreaName) {
    float x, z;
    GetAreaLocation(strAreaName, out x, out z);
    return GetTriggerLocationString(x, z);
  }

  /// <summary>
  /// Places strGrouping for the player at x, z (meters) in playerGroupingClass, turned at random
  /// when bRotate is set.
  /// </summary>
  private void UtilsAH_AddGrouping(int playerID, string strGrouping, float x, float z, string strPrefix, int index, bool bRotate) {
    float angle = 0f;
    if (bRotate) {
      angle = RandomMap.RandFloat(0f, 360f);
    }
    PlaceGrouping(playerID, strGrouping, strPrefix + index + "_GROUPING", playerGroupingClass, x, z, angle);
  }

  /// <summary>
  /// Sets the quest var ATTACK_COMPLETE to 1 after nSeconds; the camp spawn triggers check it for 0.
  /// </summary>
  private void UtilsAH_SetAttackComplete(float nSeconds) {
    CreateTrigger("UtilsAH_ATTACK_COMPLETE", true, false);
    TriggerCondition_Timer(nSeconds);
    TriggerEffect_QuestVarSet("ATTACK_COMPLETE", 1);
  }

  /// <summary>
  /// Changes the player's melee damage of strUnitType by the four values, at once.
  /// </summary>
  private void UtilsCT_ModifyUnitMeleeDPS(int playerID, string strUnitType, float nChange1, float nChange2, float nChange3, float nChange4) {
    CreateTrigger("UtilsCT_TRIGGER_" + m_CurrentCTTriggerIndex++, true, true);
    TriggerEffect_ModifyUnitDPS(playerID, strUnitType, "Melee", nChange1, nChange2, nChange3, nChange4);
  }

  /// <summary>
  /// Changes the player's ranged damage of strUnitType by the four values, at once.
  /// </summary>
  private void UtilsCT_ModifyUnitRangedDPS(int playerID, string strUnitType, float nChange1, float nChange2, float nChange3, float nChange4) {
    CreateTrigger("UtilsCT_TRIGGER_" + m_CurrentCTTriggerIndex++, true, true);
    TriggerEffect_ModifyUnitDPS(playerID, strUnitType, "Ranged", nChange1, nChange2, nChange3, nChange4);
  }

  /// <summary>
  /// nWaves timed waves of nCount strUnitType for the player, one army for them all: wave i starts
  /// at nStartTime + i * nInterval, deploys at one of spawnLocs and moves to one of targetLocs, each
  /// picked at random for that wave.
  /// </summary>
  private void UtilsWA_SpawnWave(float nStartTime, int playerID, string strUnitType, int nCount, int nWaves, float nInterval, List<string> targetLocs, List<string> spawnLocs) {
    string wave_name = "UtilsWA_WAVE_" + m_CurrentWaveIndex;
    int armyID = CreateArmy(playerID, wave_name + "_ARMY");

    for (int i = 0; i < nWaves; i++) {
      CreateTrigger(wave_name + "_TRIGGER_" + i, true, false);
      TriggerCondition_Timer(nStartTime + i * nInterval);
      TriggerEffect_ArmyDeploy(playerID, armyID, strUnitType, spawnLocs[RandomMap.RandInt(0, spawnLocs.Count)], nCount, "true");
      TriggerEffect_ArmyMove(playerID, armyID, targetLocs[RandomMap.RandInt(0, targetLocs.Count)], "true");
    }
    m_CurrentWaveIndex++;
  }

  /// <summary>
  /// A camp with no force army, offsets, rotation, quest var, factory constraints or loop delay;
  /// returns its spawn trigger ID.
  /// </summary>
  private int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, int nMaintainCount) {
    return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, strCampGrouping, 0f, 0f, false, null, nMaintainCount, null, 0f, 0f, 0f, -1);
  }
}
