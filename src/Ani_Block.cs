/*
 * Whitens an animated block as it takes damage. It collects the SpriteRenderer materials in its
 * own hierarchy whose names start with the shader prefix, then writes each one's "_FlashAmount".
 * Start and Init both re-collect the materials and reset the flash to 0. Each damage update sets
 * the flash to the fraction of life already lost.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Mibenia2DSpriteAnimation))]
public class Ani_Block : Nor_Block
{
    private Mibenia2DSpriteAnimation mSprAni;
    private Material[] whiteMat;

    protected override void Awake()
    {
        base.Awake();

        mSprAni = this.gameObject.GetComponent<Mibenia2DSpriteAnimation>();
    }

    protected override void Start()
    {
        base.Start();

        findAllMaterils();
        changeWhiteValue(0f);
    }

    public override void Init()
    {
        base.Init();

        findAllMaterils();
        changeWhiteValue(0f);
    }

    protected override void OnAttacked_UpdateObjectShape()
    {
        // Lost-life ratio: with m_fLife 25 of m_fMaxLife 100, the flash amount is 1 - 0.25 = 0.75.
        changeWhiteValue(1.0f - (m_BlockInfo.m_fLife / m_BlockInfo.m_fMaxLife));
    }

    private void findAllMaterils()
    {
        List<Material> tList = new List<Material>();
        findAllMaterils_Recursive(this.transform, ref tList);

        whiteMat = tList.ToArray();     // copy list into array.
    }

    /// <summary>
    /// Depth-first walk that checks this transform first, then each child in index order, appending
    /// matches to the shared list.
    /// </summary>
    private void findAllMaterils_Recursive(Transform tfm, ref List<Material> mList_)
    {
        SpriteRenderer sRen_ = tfm.GetComponent<SpriteRenderer>();
        if (sRen_ && sRen_.material.name.StartsWith("block_animate_t1"))
        {
            mList_.Add(sRen_.material);
        }

        for (int i = 0; i < tfm.childCount; ++i)
        {
            Transform child = tfm.GetChild(i);
            findAllMaterils_Recursive(child, ref mList_);
        }
    }

    private void changeWhiteValue(float v_)
    {
        // Guards calls made before findAllMaterils has filled the array.
        if (whiteMat == null) return;

        for (int i = 0; i < whiteMat.Length; ++i)
        {
            whiteMat[i].SetFloat("_FlashAmount", v_);
        }
    }
}
