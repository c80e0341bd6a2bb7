/*
 * Abstract base for a game mode component. It holds the stage maker, the stage info, a mode name
 * and enum, and the reason the stage ended. Subclasses must restart and stop stages and
 * preallocate scenes, while the timer, bonus-time and item hooks default to doing nothing.
 */
using UnityEngine;


//---------------------------------------------------------------------------------------------------------
public abstract class GameModeBase : MonoBehaviour
{
    public StageMaker stageMaker = null;
    public StageInfo stageInfo;

    public string modName = "none";                         // 게임 모드의 이름.
    public enum gameMod { B2_30Mode, };
    public gameMod mode;
    
    [System.NonSerialized] public GameEndReason gameEndReason = GameEndReason.StageSuccess;
    protected bool mStageStarted = false;
    
	
	//-----------------------------------------------------------------------------------------------------
	public abstract void restartStage();
    public virtual void updateStageTimer() { }
    /// <summary>
    /// The default adds no bonus time and returns 0.
    /// </summary>
    public virtual float addBonusStageTime(int value_) { return 0; }
    public virtual void applyItemNow(int value_) { }
    public abstract void stopStage(GameEndReason endReason_);
    protected abstract void preAllocationScenes();
}
