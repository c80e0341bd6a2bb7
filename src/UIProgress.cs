/*
 * Drives a stage-progress bar: on each next-stage event it grows a bar sprite and moves a marker
 * effect along it with tweens, and places section markers across its width. Start reads the bar's
 * full width as the total, then shrinks the bar to zero. It places the first two section markers
 * at the bar's start X and at that value mirrored across x = 0. Start then subscribes three
 * handlers to gameFlow events, and all of them share the start and end X values captured in Start.
 * A new chapter resets the bar, a boss-unit boundary respaces the markers, and any other stage
 * adds a quarter-segment step.
 */
using UnityEngine;

public class UIProgress : MonoBehaviour
{
    public GameObject m_reachBar;
    public GameObject m_reachEffect;
    public GameObject[] m_section;

    private TweenWidth tweenWidth;
    private TweenPosition tweenPos;
    private UISprite m_reachBarWidget;
    /// <summary>
    /// Full bar width as set in the scene, read once in Start before the bar is set to zero width.
    /// </summary>
    private float m_fTotalWidth;

    void Start()
    {
        m_reachBarWidget = m_reachBar.GetComponent<UISprite>();
        m_fTotalWidth = m_reachBarWidget.width;
        m_reachBarWidget.width = 0;

        var _iFirstPosX = m_reachBar.transform.localPosition.x;
        // The end X is the start X negated, so the end marker mirrors the start marker across x =
        // 0.
        var _iLastPosX = -1f * m_reachBar.transform.localPosition.x;

        m_section[0].SetActive(true);
        m_section[0].transform.localPosition = new Vector3(_iFirstPosX, 0, 0);

        m_section[1].SetActive(true);
        m_section[1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);

        gameFlow.nextStage += () =>
        {
            // Maps the global stage into 1..ChapterUnit. With ChapterUnit 10, stage 20 gives 0,
            // which becomes 10, and stage 21 gives 1.
            var curStage = gameData.userData.curStage % gameConfig.stage.ChapterUnit;
            if (curStage == 0) curStage = gameConfig.stage.ChapterUnit;
            // Running tweens are snapped to their targets first, so the new step builds on a
            // finished state; the quarter-step branch reads the current width.
            if (tweenWidth != null && tweenWidth.enabled)
            {
                m_reachBarWidget.width = tweenWidth.to;
                tweenWidth.enabled = false;
            }
            if (tweenPos != null && tweenPos.enabled)
            {
                m_reachEffect.transform.localPosition = tweenPos.to;
                tweenPos.enabled = false;
            }

            // Since curStage is in 1..ChapterUnit, this holds only for curStage 1, the first stage
            // of a chapter.
            if ((curStage - 1) % gameConfig.stage.ChapterUnit == 0)
            {
                _iFirstPosX = m_reachBar.transform.localPosition.x;
                _iLastPosX = -1f * m_reachBar.transform.localPosition.x;

                m_reachBarWidget.width = 0;
                for (int _i = 2; _i < m_section.Length; _i++)
                    m_section[_i].SetActive(false);

                m_section[0].SetActive(true);
                m_section[0].transform.localPosition = new Vector3(_iFirstPosX, 0, 0);

                m_section[1].SetActive(true);
                m_section[1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);
            }
            else if ((curStage - 1) % gameConfig.stage.StageBossUnit == 0)
            {
                // Integer division runs before the multiply. Take StageBossUnit 5, total 400 and
                // curStage 6: 6/5 = 1, so the width is 400/2*1 = 200, half the bar.
                var _iBossWidth = (int)m_fTotalWidth / (curStage / gameConfig.stage.StageBossUnit + 1) * (curStage / gameConfig.stage.StageBossUnit);

                tweenWidth = TweenWidth.Begin(m_reachBarWidget, gameConfig.stage.StageSwitchTime, _iBossWidth);
                tweenPos = TweenPosition.Begin(m_reachEffect, gameConfig.stage.StageSwitchTime, new Vector3(_iBossWidth + _iFirstPosX, 0, 0));


                // The new marker appears at the end X, and the loop below slides markers 0 through
                // that index to even spacing. In the example above the step is 400/2 = 200, giving
                // first, first+200 and first+400.
                m_section[(curStage - 1) / gameConfig.stage.StageBossUnit + 1].SetActive(true);
                m_section[(curStage - 1) / gameConfig.stage.StageBossUnit + 1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);

                float _fStepWidth = (m_fTotalWidth / ((curStage - 1) / gameConfig.stage.StageBossUnit + 1));
                for (int _i = 0; _i <= (curStage - 1) / gameConfig.stage.StageBossUnit + 1; _i++)
                {
                    TweenPosition.Begin(m_section[_i], gameConfig.stage.StageSwitchTime, new Vector3(_iFirstPosX + _fStepWidth * _i, 0, 0));
                }

            }
            else
            {
                // Each boss segment is split into four steps. With StageBossUnit 5 and curStage 3,
                // the count is 1*4 = 4, so each step adds total/4.
                int _iSectionCount = ((curStage - 1) / gameConfig.stage.StageBossUnit + 1) * 4;

                tweenWidth = TweenWidth.Begin(m_reachBarWidget, gameConfig.stage.StageSwitchTime, (m_reachBarWidget.width + (int)m_fTotalWidth / _iSectionCount));
                // The marker target uses the current width plus the same step as the bar target,
                // offset by the start X, so it heads for the bar's new right edge.
                tweenPos = TweenPosition.Begin(m_reachEffect, gameConfig.stage.StageSwitchTime, new Vector3(m_reachBarWidget.width + ((int)m_fTotalWidth / _iSectionCount) + _iFirstPosX, 0, 0));
            }
        };
        // The loop and shop handlers do the same reset: every marker is hidden, the bar is zeroed,
        // the two end markers are shown again and the effect returns to the start X.
        gameFlow.nextLoof += () => {
            m_reachBarWidget.width = 0;
            for (int _i = 0; _i < m_section.Length; _i++)
                m_section[_i].SetActive(false);
            m_section[0].SetActive(true);
            m_section[0].transform.localPosition = new Vector3(_iFirstPosX, 0, 0);
            m_section[1].SetActive(true);
            m_section[1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);
            m_reachEffect.transform.localPosition = new Vector3(_iFirstPosX, 0, 0);
        };
        gameFlow.goToShop += () =>
        {
            m_reachBarWidget.width = 0;
            for (int _i = 0; _i < m_section.Length; _i++)
                m_section[_i].SetActive(false);

            m_section[0].SetActive(true);
            m_section[0].transform.localPosition = new Vector3(_iFirstPosX, 0, 0);

            m_section[1].SetActive(true);
            m_section[1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);

            m_reachEffect.transform.localPosition = new Vector3(_iFirstPosX, 0, 0);
        };
    }
}
