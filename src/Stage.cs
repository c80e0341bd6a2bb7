/*
 * A stage root that takes its number from its object name, registers with the stage manager, moves
 * to the configured stage position and lays out its planet or block children. While enabled it
 * answers the manager's scale-up and scale-down events with guarded scale tweens.
 */
using UnityEngine;

public class Stage : MonoBehaviour
{
    /// <summary>
    /// True while a scale tween runs; further scale requests are ignored until it completes.
    /// </summary>
    public bool m_isScaling;
    public int m_iStageNum;
    public Stage nextStage;
    public Stage preStage;

    /// <summary>
    /// Either the planet_N child or the Blocks child, whichever comes later in child order when
    /// both exist.
    /// </summary>
    [HideInInspector]
    public GameObject blockOrPlanetObject;


    /// <summary>
    /// Example: a name of Stage_12 yields 12. A name without an underscore makes IndexOf return -1,
    /// so the whole name is parsed and int.Parse throws unless it is numeric.
    /// </summary>
    void Awake()
    {
        m_isScaling = false;

        //스테이지 번호 셋팅
        string i_strStageNum = this.gameObject.name.Substring(this.gameObject.name.IndexOf("_") + 1);
        m_iStageNum = int.Parse(i_strStageNum);

        //매니저에 등록
        if (gameGlobal.stageManager != null)
        {
            // Registration depends on the manager already existing when this Awake runs.
            gameGlobal.stageManager.PushStage(m_iStageNum, this);
        }

        transform.position = gameConfig.stage.stagePos;

        //스테이지 구성요소 재배치
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Children are matched by exact name: the planet named for this stage number and Block
            // are moved to their configured local positions, and Blocks is only recorded.
            Transform trans = transform.GetChild(i);
            if (trans.name == string.Format("planet_{0}", m_iStageNum))
            {
                trans.transform.localPosition = gameConfig.stage.planetPos;
                blockOrPlanetObject = trans.gameObject;
            }
            else if (trans.name == "Blocks")
            {
                blockOrPlanetObject = trans.gameObject;
            }
            else if (trans.name == "Block")
            {
                trans.localPosition = gameConfig.stage.blockPos;
            }
        }
    }


    void OnEnable()
    {
        registerGameFlowDelegator(true);
    }

    void OnDisable()
    {
        registerGameFlowDelegator(false);
    }

    /// <summary>
    /// Subscribing in OnEnable and removing in OnDisable means only active stages respond to
    /// scaling.
    /// </summary>
    void registerGameFlowDelegator(bool _isEnable)
    {
        if (_isEnable)
        {
            if (gameGlobal.stageManager != null)
            {
                gameGlobal.stageManager.StageScaleUp += StageScaleUp;
                gameGlobal.stageManager.StageScaleDown += StageScaleDown;
            }
        }
        else
        {
            if(gameGlobal.stageManager != null)
            {
                gameGlobal.stageManager.StageScaleUp -= StageScaleUp;
                gameGlobal.stageManager.StageScaleDown -= StageScaleDown;
            }
        }
    }


    void Start()
    {
    }



    /// <summary>
    /// 스테이지 사이즈업
    /// </summary>
    public void StageScaleUp(float _fTime)
    {
        // The guard stops scales from compounding mid-tween; the goal multiplies the current
        // scale, so repeated completed calls keep growing it.
        if (m_isScaling == false)
        {
            m_isScaling = true;
            Vector3 i_vGoalScale = transform.localScale * gameConfig.stage.StageScaleUpRate;
            LeanTween.scale(this.gameObject, i_vGoalScale, _fTime).setOnComplete(() => { m_isScaling = false; })
                .setEase(gameGlobal.stageManager.scaleUpStageAni);
        }
    }

    public void StageScaleDown(float _fTime)
    {
        if (m_isScaling == false)
        {
            m_isScaling = true;
            Vector3 i_vGoalScale = transform.localScale * gameConfig.stage.StageScaleDownRate;
            LeanTween.scale(this.gameObject, i_vGoalScale, _fTime).setOnComplete(() => { m_isScaling = false; })
                .setEase(gameGlobal.stageManager.nextStageTweenType);
        }
    }



    /// <summary>
    /// Does nothing when no planet or Blocks child was found in Awake.
    /// </summary>
    public void setActive_BlockOrPlanet(bool newStatus_)
    {
        if (blockOrPlanetObject != null)
        {
            blockOrPlanetObject.SetActive(newStatus_);
        }
    }

}
