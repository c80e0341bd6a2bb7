using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Job 5 (items and weapons) and job 13 (sound).
public class WeaponSoundTests
{
    static B2_30Mod_Main Mod { get { return (B2_30Mod_Main)gameGlobal.gameMod; } }
    static UIInvenTory Inv { get { return Object.FindObjectOfType<UIInvenTory>(); } }
    static InvenTory.Slot Slot(int i) { return gameGlobal.player.GInven.GItemList[i]; }

    // A first-time player: the title leads straight into a stage; a held touch starts the play.
    static void StartStage()
    {
        Isolated.Boot();
        Program.Run("click BTN_Start");
        Isolated.RunUntil(() => gameGlobal.player != null && gameGlobal.player.gameObject.activeSelf, 10);
        Program.Frames(120);
        Input.TouchDown(320, 300);
        Isolated.RunUntil(() => Mod.m_isPlaying, 2);
    }

    // A returning player lands in the shop.
    static void BootToShop()
    {
        Isolated.Boot();
        gameData.userData.PlayingCount = 1;
        Program.Run("click BTN_Start");
        Program.Frames(60);
    }

    // The paddle catches an item from the drop pool, as one falling onto it.
    static void Catch(GameObject itemPrefab)
    {
        gameGlobal.objectPool.getObject(itemPrefab, gameGlobal.player.transform.position, true);
        Program.Frames(4);
    }

    // Runs frames for up to the given seconds; true once some block loses exactly dmg life in one frame.
    static bool BlockHitFor(float dmg, float seconds)
    {
        Dictionary<B2_Block, float> life = new Dictionary<B2_Block, float>();
        for (int f = 0; f < seconds * 60; f++)
        {
            foreach (B2_Block b in Object.FindObjectsOfType<B2_Block>())
                if (!life.ContainsKey(b)) life[b] = b.m_BlockInfo.m_fLife;
            Program.Frames(1);
            foreach (B2_Block b in life.Keys.ToList())
            {
                if (life[b] - b.m_BlockInfo.m_fLife == dmg) return true;
                life[b] = b.m_BlockInfo.m_fLife;
            }
        }
        return false;
    }

    // The held touch moves the paddle under the block.
    static void AimAt(B2_Block block)
    {
        float x = (block.transform.position.x * gameConfig.gen.pixelsPerUnit + gameConfig.gen.resoulutionWidth * 0.5f) / gameConfig.gen.resoulutionWidth * Screen.width;
        Input.TouchMove(x, 300);
        Program.Frames(30);
    }

    static AudioSource[] Sources(string holder)
    {
        return GameSound.inst.transform.Find(holder).GetComponents<AudioSource>();
    }

    static int Active<T>(Weapon.WeaponType type) where T : Weapon
    {
        return Object.FindObjectsOfType<T>().Count(w => w.GWeaponInfo.m_Type == type);
    }

    [Fact]
    public void DroppedItemIsCaughtIntoASlotAndItsWeaponHitsABlock() { Isolated.Run(DropCatchFire); }

    static void DropCatchFire()
    {
        StartStage();
        Program.Frames(30);
        Assert.True(Active<Bullet>(Weapon.WeaponType.MINIGUN) > 0);

        // Locked weapons never drop.
        B2_Block block = gameGlobal.blockManager.GetCurrentLiveBlocks()[0];
        for (int i = 0; i < 100; i++) block.ItemDropIng();
        Assert.Empty(Object.FindObjectsOfType<Item>());

        gameData.userData.itemUnLock = gameData.UserData.ItemUnLock.Machine | gameData.UserData.ItemUnLock.Rocket | gameData.UserData.ItemUnLock.Lazer;
        for (int i = 0; i < 200 && Object.FindObjectsOfType<Item>().Length == 0; i++) block.ItemDropIng();
        Item item = Assert.Single(Object.FindObjectsOfType<Item>());
        // After a drop the next ones wait.
        for (int i = 0; i < 100; i++) block.ItemDropIng();
        Assert.Single(Object.FindObjectsOfType<Item>());

        item.transform.position = gameGlobal.player.transform.position;
        Program.Frames(2);
        Assert.False(item.gameObject.activeSelf);
        Assert.False(Slot(0).m_isEmpty);
        Assert.Equal(item.GItemInfo.m_Type, Slot(0).m_type);
        Assert.True(Inv.m_Slots[0].GetComponent<UISprite>().enabled);
        Assert.Equal(item.GItemInfo.m_IconName, Inv.m_Slots[0].GetComponent<UIButton>().normalSprite);

        UICamera.Click(Inv.m_Slots[0]);
        Assert.True(Slot(0).m_isEmpty);
        float dmg = item.GItemInfo.m_Type == Item.ItemType.MACHINEGUN ? gameData.userData.dmgWeaponMachine
            : item.GItemInfo.m_Type == Item.ItemType.ROCKET ? gameData.userData.dmgWeaponRocket : gameData.userData.dmgWeaponLazer;
        Assert.True(BlockHitFor(dmg, 4));
    }

    [Fact]
    public void EachWeaponFromItsSlotHitsBlocksAndEnds() { Isolated.Run(Weapons); }

    static void Weapons()
    {
        StartStage();
        // A full inventory drops its oldest item.
        Catch(gameGlobal.gameRes.IT_Rocket);
        Catch(gameGlobal.gameRes.IT_Machinegun);
        Catch(gameGlobal.gameRes.IT_Machinegun);
        Catch(gameGlobal.gameRes.IT_Razer);
        Assert.Equal(new[] { Item.ItemType.MACHINEGUN, Item.ItemType.MACHINEGUN, Item.ItemType.RAZER }, gameGlobal.player.GInven.GItemList.Select(s => s.m_type));
        Catch(gameGlobal.gameRes.IT_Rocket);
        Assert.Equal(new[] { Item.ItemType.MACHINEGUN, Item.ItemType.RAZER, Item.ItemType.ROCKET }, gameGlobal.player.GInven.GItemList.Select(s => s.m_type));

        // Homing rockets: every one hits a block or leaves, and goes back to the pool.
        UICamera.Click(Inv.m_Slots[2]);
        Assert.True(BlockHitFor(gameData.userData.dmgWeaponRocket, 3));
        // The hit plays the missile's hit sound on a limited source.
        Assert.Contains(Sources("fxLimit"), a => a.isPlaying && a.outputAudioMixerGroup.name == "amgFx");
        Isolated.RunUntil(() => Active<Rocket>(Weapon.WeaponType.ROCKET) == 0, 6);

        // The laser beam, fired under a block, hits it and ends with its animation.
        AimAt(gameGlobal.blockManager.GetCurrentLiveBlocks()[0]);
        UICamera.Click(Inv.m_Slots[1]);
        Assert.Equal(1, Active<Lazer>(Weapon.WeaponType.LAZER));
        Assert.True(BlockHitFor(gameData.userData.dmgWeaponLazer, 1));
        Isolated.RunUntil(() => Active<Lazer>(Weapon.WeaponType.LAZER) == 0, 2);

        AimAt(gameGlobal.blockManager.GetCurrentLiveBlocks().Last());
        UICamera.Click(Inv.m_Slots[0]);
        Assert.True(BlockHitFor(gameData.userData.dmgWeaponMachine, 2));
        Assert.All(gameGlobal.player.GInven.GItemList, s => Assert.True(s.m_isEmpty));

        // The minigun fires only while the player touches.
        Input.TouchUp();
        Program.Frames(180);
        Assert.Equal(0, Active<Bullet>(Weapon.WeaponType.MINIGUN));
    }

    [Fact]
    public void RandomItemAndCannonTickedBeforeTheRunArmIt() { Isolated.Run(PlayCheck); }

    static void PlayCheck()
    {
        BootToShop();
        gameData.invenDt.canonItemNum = 1;
        gameData.userData.reachStage = 3;
        Program.Run("click PopUpReservation(Clone)/BTN_Close");
        Program.Run("click BTN_ReStart");
        Program.Run("click InvenCheckBox(Clone)/frame2 1");
        Program.Run("click InvenCheckBox(Clone)/frame2 2");
        Program.Run("click PopUpCheckScroll(Clone)/frame1/BTN_Start");
        Assert.Equal(2, gameData.invenDt.ranItemNum);
        Assert.Equal(0, gameData.invenDt.canonItemNum);
        InvenTory.SpecialSlot special = gameGlobal.player.GInven.GSpecialSlot1;
        Assert.False(special.m_isEmpty);
        Assert.InRange(special.m_iAmount, 1, 3);
        Assert.InRange(special.m_iReinforce, 1, 5);

        // Once the paddle is in, the cannon clears the stages below the reached one and then lets play start.
        Isolated.RunUntil(() => Object.FindObjectOfType<UltimateCanon>() != null, 5);
        Assert.False(Mod.m_isIntroEnd);
        Isolated.RunUntil(() => Mod.m_isIntroEnd, 10);
        Assert.Equal(3, gameData.userData.curStage);
        Assert.Null(Object.FindObjectOfType<UltimateCanon>());
        Assert.Equal(8, gameGlobal.blockManager.GetCurrentLiveBlocks().Count);
        Program.Frames((int)(gameConfig.stage.StageSwitchTime * 60) + 10);

        Input.TouchDown(320, 300);
        Isolated.RunUntil(() => Mod.m_isPlaying, 2);
        int amount = special.m_iAmount;
        float dmg = special.m_type == Item.ItemType.MACHINEGUN ? gameData.shopDt.GSDmgWeaponMachineRein
            : special.m_type == Item.ItemType.ROCKET ? gameData.shopDt.GSDmgWeaponRocketRein : gameData.shopDt.GSDmgWeaponLazerRein;
        AimAt(gameGlobal.blockManager.GetCurrentLiveBlocks()[0]);
        Program.Run("click SpecialSlot/BTN_");
        Assert.Equal(amount - 1, special.m_iAmount);
        Assert.Equal(amount == 1, special.m_isEmpty);
        Assert.True(BlockHitFor(dmg, 3));
    }

    [Fact]
    public void ACannonFiredAtTheReachedStagePlaysItsEndSoundOnce() { Isolated.Run(CannonEnd); }

    static void CannonEnd()
    {
        StartStage();
        Assert.Equal(gameData.userData.reachStage, gameData.userData.curStage);
        // The cannon's own source comes after the 32 pooled ones.
        AudioSource src = Sources("fx")[32];
        gameGlobal.weaponManager.CreateTypeWeapon(Item.ItemType.CANON, 1f, 0f, 0f, 0f);
        Program.Frames(1);
        Assert.True(src.isPlaying);
        Assert.Equal("amgFx", src.outputAudioMixerGroup.name);
        // The 0.5 s end sound is not started again while the animation plays out.
        Program.Frames(32);
        Assert.False(src.isPlaying);
    }

    [Fact]
    public void MusicFollowsTheScreenAndTheChosenBgmAndDullsOnBallLoss() { Isolated.Run(Music); }

    static void Music()
    {
        Isolated.Boot();
        AudioSource bgm = Sources("bgm")[0];
        Assert.False(bgm.isPlaying);
        // The debug panel's choice; an index past the list falls back to the first.
        GameSound.inst.shopBgmIndex = 1;
        GameSound.inst.gameBgmIndex = 5;
        GameSound.inst.changeBGMType();
        Assert.False(bgm.isPlaying);

        gameData.userData.PlayingCount = 1;
        Program.Run("click BTN_Start");
        Program.Frames(60);
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.Equal("bgmMenuSamp_1", bgm.clip.name);
        Assert.Equal("amgMusic", bgm.outputAudioMixerGroup.name);

        Program.Run("click PopUpReservation(Clone)/BTN_Close");
        Program.Run("click BTN_ReStart");
        Program.Run("click PopUpCheckScroll(Clone)/frame1/BTN_Start");
        Isolated.RunUntil(() => bgm.isPlaying && bgm.clip.name == "bgmInGameSamp_0", 5);
        Assert.Equal(0, GameSound.inst.gameBgmIndex);

        Isolated.RunUntil(() => gameGlobal.player.gameObject.activeSelf, 5);
        Program.Frames(120);
        Input.TouchDown(320, 300);
        Isolated.RunUntil(() => Mod.m_isPlaying, 2);
        gameGlobal.ballManager.GBalls[0][0].transform.position = new Vector3(0f, gameConfig.stage.minStagePosy - 3f, 0f);
        Isolated.RunUntil(() => bgm.outputAudioMixerGroup.name == "amgMusicLowPass", 1);
        // The player lets go to relaunch it.
        Program.Frames(30);
        Input.TouchUp();
        Isolated.RunUntil(() => bgm.outputAudioMixerGroup.name == "amgMusic", 3);
        Assert.True(bgm.isPlaying);
    }

    [Fact]
    public void EffectsKeepTheirLimitsAndSettingsMuteThem() { Isolated.Run(Effects); }

    static void Effects()
    {
        BootToShop();
        GameSound snd = GameSound.inst;
        Program.Frames(60);
        // Hits closer than 0.04 s play once; the limited sources never grow.
        snd.BlockHit();
        snd.BlockHit();
        Assert.Equal(1, Sources("fxLimit").Count(a => a.isPlaying));
        for (int i = 0; i < 40; i++) snd.MissileHit();
        Assert.Equal(32, Sources("fxLimit").Count(a => a.isPlaying));
        Assert.Equal(32, snd.CountOf_LimitAudioSourceList);
        // The general sources grow as needed.
        for (int i = 0; i < 40; i++) snd.ItemGet();
        Assert.True(snd.CountOf_GeneralAudioSourceList >= 40);
        Program.Frames(40);
        Assert.DoesNotContain(Sources("fxLimit"), a => a.isPlaying);

        Program.Run("click PopUpReservation(Clone)/BTN_Close");
        Program.Run("click BTN_Setting");
        Program.Run("click SET_bgmSND");
        Assert.True(Sources("bgm")[0].mute);
        Program.Run("click SET_fxSND");
        // Every pooled effect source (the missile and cannon ones are their own).
        Assert.All(Sources("fxLimit").Concat(Sources("fx").Take(32)), a => Assert.True(a.mute));
        Program.Run("click SET_bgmSND");
        Assert.False(Sources("bgm")[0].mute);
    }

    [Fact]
    public void PooledFadingEffectsAndScalePulsesKeepToTheirOwnTimes() { Isolated.Run(EffectTweens); }

    static void EffectTweens()
    {
        Isolated.Boot();
        // A pooled hit effect whose animation (2 s) ends it before its fade (3 s) does; then it is used again.
        GameObject prefab = Scenes.Node(null, "Fx_Fade", false);
        Scenes.Anim(prefab, "fx_fade_", 6, false).framerate = 3;
        Fx_Sprite fx = Scenes.Get<Fx_Sprite>(prefab);
        fx.m_fMinSize = fx.m_fMaxSize = 1f;
        fx.useObjectPool = fx.useAlpha = true;
        fx.m_fAlphaFrom = 1f;
        fx.m_fLifeCycle = 3f;
        GameObject first = gameGlobal.objectPool.getObject(prefab, Vector3.zero, true);
        Isolated.RunUntil(() => !first.activeSelf, 3);
        Program.Frames(30);
        Assert.Same(first, gameGlobal.objectPool.getObject(prefab, Vector3.zero, true));
        // The first use's fade would have ended at 3 s; the second use lives its own 2 s.
        Program.Frames(60);
        Assert.True(first.activeSelf);
        Isolated.RunUntil(() => !first.activeSelf, 2);

        // A pulse between 1 and 2: up in 0.5 s, down in 1 s, and again.
        GameObject pulse = new GameObject("Pulse");
        ScaleRepeat repeat = pulse.AddComponent<ScaleRepeat>();
        repeat.fUpTime = 0.5f;
        repeat.fDownTime = 1f;
        repeat.MinScale = 1f;
        repeat.MaxScale = 2f;
        repeat.type = LeanTweenType.linear;
        List<float> scales = new List<float>();
        for (int i = 0; i < 180; i++)
        {
            Program.Frames(1);
            scales.Add(pulse.transform.localScale.x);
        }
        Assert.All(scales, s => Assert.InRange(s, 1f, 2f));
        Assert.Equal(new[] { 2f, 1f, 2f }, new[] { scales[30], scales[90], scales[120] }.Select(s => (float)System.Math.Round(s, 1)));
    }
}
