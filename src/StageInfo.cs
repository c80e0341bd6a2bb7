using UnityEngine;

/// <summary>
/// Base of a mode's stage information.
/// </summary>
public class StageInfo : MonoBehaviour
{
}
