/*
 * Asset of text lines, indexed by level number.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "Words", menuName = "new words")]
public class SayScripts : ScriptableObject
{
    [TextArea]
    public List<string> say;
}
