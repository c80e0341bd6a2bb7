using UnityEngine;

/// <summary>
/// Base of a mode's stage maker; the mode's own maker overrides Start.
/// </summary>
public class StageMaker : MonoBehaviour
{
	protected virtual void Start()
	{
	}
}
