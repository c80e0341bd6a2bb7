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

    public float power;

	void Start ()
    {
        uiLabel = gameObject.GetComponent<UILabel>();
        if (uiLabel == null)
            return;

        oriFontSize = uiLabel.fontSize;
        oriWidth = uiLabel.width;
        oriHeight = uiLabel.height;
	}

    void LateUpdate()
    {
        if (uiLabel != null)
        {
            if (UseAutoFontSize)
            {
                if (oriWidth - uiLabel.width != 0)
                {
                    // Example: width 200 to 150 is 0.25; font 40 with power 1 drops by 10 to 30.
                    var _percent = (float)(oriWidth - uiLabel.width) / (float)oriWidth;
                    var _reduceSizeCalc = (oriFontSize * _percent) * power;

                    // A wider label gives a negative share, so the font grows by the same rule.
                    uiLabel.fontSize -= Mathf.FloorToInt(_reduceSizeCalc);
                    // Stops at a font size of 0; a negative result is not caught.
                    if (uiLabel.fontSize == 0)
                        uiLabel.fontSize = 1;

                    // New baseline, so each change is measured from the previous frame's size.
                    oriWidth = uiLabel.width;
                    oriFontSize = uiLabel.fontSize;
                }
            }

        }
    }
}
