using UnityEngine;

/// <summary>
/// Shrinks the label's font by a share of its width loss, scaled by power.
/// </summary>
public class UI_LabelSize : MonoBehaviour
{
    public bool UseAutoFontSize;

    private UILabel uiLabel;

    private int oriFontSize;
    private int oriWidth;
    private int oriHeight;
    private int lastWidth;

    public float power;

	void Start ()
    {
        uiLabel = gameObject.GetComponent<UILabel>();
        if (uiLabel == null)
            return;

        oriFontSize = uiLabel.fontSize;
        oriWidth = lastWidth = uiLabel.width;
        oriHeight = uiLabel.height;
	}

    void LateUpdate()
    {
        if (uiLabel != null)
        {
            if (UseAutoFontSize)
            {
                if (lastWidth - uiLabel.width != 0)
                {
                    lastWidth = uiLabel.width;
                    // Example: width 200 to 150 is 0.25; font 40 with power 1 drops by 10 to 30.
                    var _percent = (float)(oriWidth - uiLabel.width) / (float)oriWidth;
                    var _reduceSizeCalc = (oriFontSize * _percent) * power;

                    // A wider label gives a negative share, so the font grows by the same rule. The
                    // change is measured from the size at Start, so small losses each frame add up.
                    uiLabel.fontSize = oriFontSize - Mathf.FloorToInt(_reduceSizeCalc);
                    // Stops at a font size of 0; a negative result is not caught.
                    if (uiLabel.fontSize == 0)
                        uiLabel.fontSize = 1;
                }
            }

        }
    }
}
