using UnityEngine;

/// <summary>
/// Menu widget selector of the main NGUI UI; nothing in code calls it.
/// </summary>
public class NGUI_MenuWidgetSelector : MonoBehaviour
{
}
