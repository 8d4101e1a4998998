// Stand-in for the game's random map host, not the host itself: it plays nothing and draws nothing.
// It reads a plain text scenario (lines "size X Z" in meters, "area NAME XFRACTION ZFRACTION" and
// "object PLAYER UNIT XFRACTION ZFRACTION") and keeps what the script asks of it: host variables,
// placed objects, armies, and triggers with their conditions and effects, so a run can be read back.
// The host runs one script at a time: making a script starts an empty map.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public class Class {
  public string mName;
  public Class(string name) {
    mName = name;
  }
}

public class Constraint {
}

public class ClassDistanceConstraint : Constraint {
  public Class mClass;
  public float mDistance;
  public ClassDistanceConstraint(string name, Class cClass, float distance) {
    mClass = cClass;
    mDistance = distance;
  }
}

public class TerrainData {
  public string mName;
  public TerrainData(string name) {
    mName = name;
  }
}

public enum TerrainPickerRegionType {
}

public class AnimalCollective {
}

public class PlacedObject {
  public int mID;
  public int mDefID;
  public string mName;
  public int mPlayer;
  public string mUnit;
  public float mX;
  public float mZ;
  public float mAngle;
  public Class mClass;
}

public class Army {
  public int mPlayer;
  public string mName;
  public List<int> mUnits = new List<int>();
}

public class Trigger {
  public int mID;
  public string mName;
  public bool mActive;
  public bool mRunImmediately;
  public bool mLoop;
  public int mPriority;
  public List<string> mConditions = new List<string>();
  public List<string> mEffects = new List<string>();
}

public class ObjectDef {
  private static int s_LastID = 0;
  public int mID;
  public string mName;
  public List<string> mItems = new List<string>();
  public float mMinDistance;
  public float mMaxDistance;
  public Class mClass;
  public List<Constraint> mConstraints = new List<Constraint>();

  public ObjectDef(string name) {
    mID = ++s_LastID;
    mName = name;
  }
  public void AddItem(string unit, int count, float clusterDistance) {
    for (int i = 0; i < count; i++) {
      mItems.Add(unit);
    }
  }
  public void SetMinDistance(float distance) {
    mMinDistance = distance;
  }
  public void SetMaxDistance(float distance) {
    mMaxDistance = distance;
  }
  public void AddToClass(Class cClass) {
    mClass = cClass;
  }
  public void AddConstraint(Constraint constraint) {
    mConstraints.Add(constraint);
  }
  // Places the items at the location itself: the stand-in keeps the distances and constraints but
  // does no spacing.
  public void PlaceAtLoc(int player, float xFraction, float zFraction, int count) {
    for (int i = 0; i < count; i++) {
      foreach (string unit in mItems) {
        RandomMap.PlaceObject(mID, mName, player, unit, RandomMap.XFractionToMeters(xFraction), RandomMap.ZFractionToMeters(zFraction), 0f, mClass);
      }
    }
  }
  public int GetUnitPlacedOfPlayer(int player) {
    foreach (PlacedObject o in RandomMap.Objects) {
      if (o.mDefID == mID && o.mPlayer == player) {
        return o.mID;
      }
    }
    return -1;
  }
}

public abstract class RandomMap {
  public static string StatusText;
  public static bool SkipBeautify;
  public static Dictionary<string, string> Variables = new Dictionary<string, string>();
  public static List<PlacedObject> Objects;
  public static List<Army> Armies;
  public static List<Trigger> Triggers;
  private static float s_SizeX;
  private static float s_SizeZ;
  private static Dictionary<string, float[]> s_Areas;
  private static List<string[]> s_ScenarioObjects;
  private static Random s_Random = new Random();

  protected RandomMap() {
    StatusText = "";
    Objects = new List<PlacedObject>();
    Armies = new List<Army>();
    Triggers = new List<Trigger>();
  }

  public abstract void Main();

  public static void SetStatusText(string text, float progress) {
    StatusText = text;
  }
  public static string VariableGet(string name, string defaultValue) {
    return Variables.ContainsKey(name) ? Variables[name] : defaultValue;
  }
  public static void VariableSet(string name, string value) {
    Variables[name] = value;
  }
  public static void SetSkipBeautify(bool skip) {
    SkipBeautify = skip;
  }
  public static float RandFloat(float min, float max) {
    return min + (float)s_Random.NextDouble() * (max - min);
  }
  // From min up to, not including, max.
  public static int RandInt(int min, int max) {
    return s_Random.Next(min, max);
  }

  public static void InitializeFromScenario(string file) {
    s_Areas = new Dictionary<string, float[]>();
    s_ScenarioObjects = new List<string[]>();
    foreach (string line in File.ReadAllLines(file)) {
      string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      if (w.Length == 0) {
        continue;
      }
      if (w[0] == "size") {
        s_SizeX = Number(w[1]);
        s_SizeZ = Number(w[2]);
      } else if (w[0] == "area") {
        s_Areas[w[1]] = new float[2] { Number(w[2]), Number(w[3]) };
      } else if (w[0] == "object") {
        s_ScenarioObjects.Add(w);
      }
    }
  }
  private static float Number(string text) {
    return float.Parse(text, CultureInfo.InvariantCulture);
  }
  public static void PlaceExternalObjects(Class cClass, float spacing) {
    foreach (string[] w in s_ScenarioObjects) {
      PlaceObject(-1, "scenario", int.Parse(w[1]), w[2], XFractionToMeters(Number(w[3])), ZFractionToMeters(Number(w[4])), 0f, cClass);
    }
  }
  public static void PlaceGrouping(int player, string grouping, string name, Class cClass, float x, float z, float angle) {
    PlaceObject(-1, name, player, grouping, x, z, angle, cClass);
  }
  public static void PlaceObject(int defID, string name, int player, string unit, float x, float z, float angle, Class cClass) {
    Objects.Add(new PlacedObject { mID = Objects.Count, mDefID = defID, mName = name, mPlayer = player, mUnit = unit, mX = x, mZ = z, mAngle = angle, mClass = cClass });
  }
  public static void GetUnitPosition(int unit, out float x, out float z) {
    x = Objects[unit].mX;
    z = Objects[unit].mZ;
  }
  public static float XFractionToMeters(float fraction) {
    return fraction * s_SizeX;
  }
  public static float ZFractionToMeters(float fraction) {
    return fraction * s_SizeZ;
  }
  public static void GetAreaLocation(string name, out float x, out float z) {
    x = XFractionToMeters(s_Areas[name][0]);
    z = ZFractionToMeters(s_Areas[name][1]);
  }
  public static string GetTriggerLocationString(float x, float z) {
    return x.ToString(CultureInfo.InvariantCulture) + ",0," + z.ToString(CultureInfo.InvariantCulture);
  }

  public static int CreateArmy(int player, string name) {
    Armies.Add(new Army { mPlayer = player, mName = name });
    return Armies.Count - 1;
  }
  public static void AddUnitsToArmy(int player, int army, int objectDefID) {
    foreach (PlacedObject o in Objects) {
      if (o.mDefID == objectDefID && o.mPlayer == player) {
        Armies[army].mUnits.Add(o.mID);
      }
    }
  }

  // Conditions, effects, activity and priority go to the trigger created last.
  public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop = false) {
    Triggers.Add(new Trigger { mID = Triggers.Count, mName = name, mActive = active, mRunImmediately = runImmediately, mLoop = loop });
    return Triggers.Count - 1;
  }
  private static Trigger Last() {
    return Triggers[Triggers.Count - 1];
  }
  public static void SetTriggerActive(bool active) {
    Last().mActive = active;
  }
  public static void SetTriggerPriority(int priority) {
    Last().mPriority = priority;
  }
  // Writes a condition or effect as Name(value, "text", ...).
  private static string Describe(string name, params object[] values) {
    string text = name + "(";
    for (int i = 0; i < values.Length; i++) {
      text += (i > 0 ? ", " : "") + (values[i] is string ? "\"" + values[i] + "\"" : Convert.ToString(values[i], CultureInfo.InvariantCulture));
    }
    return text + ")";
  }

  public static void TriggerCondition_Timer(float seconds) {
    Last().mConditions.Add(Describe("Timer", seconds));
  }
  public static void TriggerCondition_PlayerUnitCount(int player, string unit, string op, int count) {
    Last().mConditions.Add(Describe("PlayerUnitCount", player, unit, op, count));
  }
  public static void TriggerCondition_ArmyDistanceToPoint(int player, int army, string location, string op, float distance) {
    Last().mConditions.Add(Describe("ArmyDistanceToPoint", player, army, location, op, distance));
  }
  public static void TriggerCondition_QuestVarCheck(string name, string op, int value) {
    Last().mConditions.Add(Describe("QuestVarCheck", name, op, value));
  }
  public static void TriggerCondition_PlayerPopulation(int player, string op, int value) {
    Last().mConditions.Add(Describe("PlayerPopulation", player, op, value));
  }

  public static void TriggerEffect_ArmyMove(int player, int army, string location, string defaultHandling) {
    Last().mEffects.Add(Describe("ArmyMove", player, army, location, defaultHandling));
  }
  public static void TriggerEffect_ArmyMove(int player, int army, string location, string defaultHandling, int trigger) {
    Last().mEffects.Add(Describe("ArmyMove", player, army, location, defaultHandling, trigger));
  }
  public static void TriggerEffect_ArmyDeploy(int player, int army, string unit, string location, int count, string defaultHandling) {
    Last().mEffects.Add(Describe("ArmyDeploy", player, army, unit, location, count, defaultHandling));
  }
  public static void TriggerEffect_FireEvent(int trigger) {
    Last().mEffects.Add(Describe("FireEvent", trigger));
  }
  public static void TriggerEffect_QuestVarSet(string name, int value) {
    Last().mEffects.Add(Describe("QuestVarSet", name, value));
  }
  // damageType is "Melee" or "Ranged"; the four changes are kept in the order given.
  public static void TriggerEffect_ModifyUnitDPS(int player, string unit, string damageType, float change1, float change2, float change3, float change4) {
    Last().mEffects.Add(Describe("ModifyUnitDPS", player, unit, damageType, change1, change2, change3, change4));
  }
}
