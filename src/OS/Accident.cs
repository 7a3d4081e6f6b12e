/*
 * Accident pairs an AccidentType with a ContainmentState built from that type's criteria,
 * registers itself on the given platform, and round-trips through the type's enum name.
 * ContainmentState tracks which criteria are solved and, per action, solves only the earliest
 * unsolved one.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace OS {

[Serializable]
public class Accident {
  public AccidentType Type;

  public PlatformState Where;

  public ContainmentState AccidentState;

  /// <summary>
  /// Adds the new accident to platform.AllAccidents, so every instance, including one made by
  /// FromString, is registered on that platform.
  /// </summary>
  public Accident(AccidentType type, PlatformState platform) {
    Type = type;
    AccidentState = new ContainmentState(Type.ContainmentCriteriaInAnd);
    platform.AllAccidents.Add(this);
  }

  public string Serialize() {
    return Type.Name.ToString();
  }

  /// <summary>
  /// Parses the enum name written by Serialize; an unknown name makes Enum.Parse throw.
  /// </summary>
  public static Accident FromString(string ser, PlatformState platform) {
    return new Accident(AccidentType.GetAccidentType((AccidentType.AccidentTypeNameConst) Enum.Parse(typeof(AccidentType.AccidentTypeNameConst), ser)), platform);
  }
}

public class ContainmentState {
  public enum Result { NO_SOLVED_NO_MATCH, NO_SOLVED_DOES_MATCH, SOLVED_ONE, SOLVED_ALL };

  /// <summary>
  /// Each entry pairs a criterion with its solved flag; solved entries are moved to the end by Did.
  /// </summary>
  private List<KeyValuePair<AccidentType.ContainmentAtom, bool>> ContainmentAtomStates;

  public ContainmentState(List<AccidentType.ContainmentAtom> atoms) {
    ContainmentAtomStates = new List<KeyValuePair<AccidentType.ContainmentAtom, bool>>();
    foreach(var atom in atoms) {
      ContainmentAtomStates.Add(new KeyValuePair<AccidentType.ContainmentAtom, bool>(atom, false));
    }
  }

  /// <summary>
  /// Only the first unsolved criterion can be solved. With A, B, C unsolved, an action matching
  /// only B returns NO_SOLVED_DOES_MATCH; one matching A returns SOLVED_ONE and leaves B, C,
  /// A(solved).
  /// </summary>
  public Result Did(ContainmentActionType action) {
    Result result = Result.NO_SOLVED_NO_MATCH;
    AccidentType.ContainmentAtom toReplace = null;
    var firstRun = true;

    foreach (var criterion in ContainmentAtomStates) {
      if (firstRun && !criterion.Value) {
        firstRun = false;
        if (criterion.Key.ContainmentSatisfiedByOR.Contains(action.Name)) {
          toReplace = criterion.Key;
          result = Result.SOLVED_ONE;
        }
      } 
      
      else if (!firstRun && !criterion.Value && toReplace == null) {
        if (criterion.Key.ContainmentSatisfiedByOR.Contains(action.Name)) {
          result = Result.NO_SOLVED_DOES_MATCH;
        }
      }
    }

    if (toReplace != null) {
      // Removing and re-adding puts the solved entry at the end, so unsolved entries keep their
      // original order at the front.
      ContainmentAtomStates.Remove(new KeyValuePair<AccidentType.ContainmentAtom, bool>(toReplace, false));
      ContainmentAtomStates.Add(new KeyValuePair<AccidentType.ContainmentAtom, bool>(toReplace, true));

      var finished = true;
      foreach (var criterion in ContainmentAtomStates) {
        if (!criterion.Value) {
          finished = false;
          break;
        }
      }
      if (finished) {
        result = Result.SOLVED_ALL;
      }
    }

    return result;
  }
}

}
