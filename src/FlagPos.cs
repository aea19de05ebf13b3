/*
 * Asset storing one position per level, indexed by level number.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName ="Pos")]
public class FlagPos : ScriptableObject
{
   public List<Vector3> flagPos;
}
