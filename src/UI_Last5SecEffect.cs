/*
 * Shows a sprite-animation effect. The last-five-seconds event plays it looping, player death
 * pauses and hides it, and the dead-and-shoot event plays it once. A one-shot run hides itself
 * when the frame index reaches maxIndex.
 */
using UnityEngine;

public class UI_Last5SecEffect : MonoBehaviour
{
    public UISprite spr;
    public UISpriteAnimation sprAni;

    public int maxIndex;

    void Start()
    {
        gameFlow.laste5Sec += () =>
        {
            this.gameObject.SetActive(true);
            Play(true);
        };

        gameFlow.onPlayerDead += () =>
        {
            sprAni.Pause();
            this.gameObject.SetActive(false);
        };

        OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, () =>
        {
            this.gameObject.SetActive(true);
            Play(false);
        }, 5);

        this.gameObject.SetActive(false);
    }

    void Update()
    {
        if (this.spr.gameObject.activeSelf == true)
        {
            // Only a non-looping run ends by itself; a looping run stays until player death hides
            // it.
            if (sprAni.loop == false)
                if (sprAni.frameIndex == maxIndex)
                    this.gameObject.SetActive(false);
        }
    }

    private void Play(bool _loof)
    {
       sprAni.loop =  _loof;
       // Restarting from the first frame lets a one-shot run reach maxIndex again.
       sprAni.ResetToBeginning();
    }
}
