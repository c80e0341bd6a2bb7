/*
 * Declares the mode's StageMaker, whose Start only defers to the base implementation.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.SceneManagement;
//-------------------
public class B2_30Mod_StageMaker : StageMaker
{
    protected override void Start()
    {
        base.Start();

    }
}
