// The start: does the host's part for one run. Sets the host variables scenarioFile (first
// argument) and playerLevel (second, optional), runs the script, then prints the status text,
// every trigger and the objects placed.
using System;

if (args.Length > 0) {
  RandomMap.VariableSet("scenarioFile", args[0]);
}
if (args.Length > 1) {
  RandomMap.VariableSet("playerLevel", args[1]);
}
new RMScript().Main();

Console.WriteLine(RandomMap.StatusText);
foreach (Trigger t in RandomMap.Triggers) {
  Console.WriteLine("trigger " + t.mID + " " + t.mName + " active=" + t.mActive + " loop=" + t.mLoop + " priority=" + t.mPriority);
  foreach (string c in t.mConditions) {
    Console.WriteLine("  if " + c);
  }
  foreach (string e in t.mEffects) {
    Console.WriteLine("  do " + e);
  }
}
foreach (PlacedObject o in RandomMap.Objects) {
  Console.WriteLine("object " + o.mID + " " + o.mName + " player " + o.mPlayer + " " + o.mUnit + " at " + RandomMap.GetTriggerLocationString(o.mX, o.mZ) + " in " + o.mClass?.mName);
}
