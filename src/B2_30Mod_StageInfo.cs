/*
 * Declares a mode-specific StageInfo subtype that adds nothing to its base.
 */
using UnityEngine;

public class B2_30Mod_StageInfo : StageInfo
{
}
