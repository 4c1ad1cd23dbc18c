/*
 * Tests the battle side of the game on a headless engine host: the stage tables, enemy and boss
 * stats, the boss's layered HP bar, enemy HP bars and damage text, enemy shots on the hero, the
 * joystick, and the stage-clear card flip. Most tests first call BuildLevel, which loads the hero
 * as the town would and builds the battle scene. It keeps the hero, stage data, boss bar, clear
 * screen and info list in fields. The last tests go from the town map through the Loading scene
 * instead. Time moves only through Frame, so lagging bars, countdowns and slow motion are counted
 * in frames of a fixed length.
 */
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// These are filled by BuildLevel. Tests that never call it must not use them.
    /// </summary>
    CharacterProperty hero;
    ScreenDataControl screenData;
    BossHPBarControl bossBar;
    PassLevelControlUI passLevel;
    UITextList info;

    // The battle scene "Level", entered from stage 1-1: the hero's data from the scene before, the
    // boss bar, the stage clear and the spawner.
    void BuildLevel()
    {
        // The hero model gets a child Hand as its weapon point. EnemyShotHurtsTheSpawnedHero later
        // expects Weapon0 to be Hand's first child.
        GameObject model = EngineHost.MakePrefab("MJK_Man0");
        model.AddComponent<CharacterAutoReClothes>().WeaponPosi = TownScene.Make("Hand", model.transform).transform;
        EngineHost.AddAsset("CharacterModel/MJK_Man/MJK_Man0", model);
        EngineHost.AddAsset("CharacterModel/Weapon/Common/Weapon0", EngineHost.MakePrefab("Weapon0"));
        BattleScene.AddEnemyArt();
        GameObject character = TownScene.StartCharacter();
        hero = character.GetComponent<CharacterProperty>();
        screenData = character.GetComponent<ScreenDataControl>();
        // Stage 1-1 on Common is set before BattleScene.Build, so the scene starts on that stage.
        // Tests may re-init the stage afterwards.
        screenData.InitLevelProperty(1, 1, ScreenRankEnum.Common);
        BattleScene battle = BattleScene.Build();
        bossBar = battle.BossBar;
        passLevel = battle.PassLevel;
        info = battle.Info.textL;
    }

    // An enemy as its spawner makes it: a monster's model, named, then InitProperty.
    static EnemyProperty Enemy(string name, int level, bool boss)
    {
        // Every name loads the same monster model. The name set here is the one the enemy's HP bar
        // label shows, as in "1.小飞龙".
        GameObject enemy = (GameObject)Object.Instantiate(Resources.Load("Enemy/MicroMonsters/MicroMonsters0"));
        enemy.name = name;
        EnemyProperty property = enemy.GetComponent<EnemyProperty>();
        // Multipliers of 1 leave the level's base stats. For example, level 10 gives 1650 HP, 300
        // ATK and 350 DEF in EnemyStatsFollowLevelStageAndDifficulty.
        property.InitProperty(level, 1, 1, 1, boss, ScreenRankEnum.Common);
        return property;
    }

    [Fact]
    public void StageTableLoadsEveryStage()
    {
        BuildLevel();
        // Walks every chapter and stage in the table. Each chapter must have from 2 to
        // MaxPassLittleLevel stages. Each stage needs at least one monster row with level at least
        // 1 and a non-empty CreateSize, and a boss whose level equals the stage's unlock level.
        // Its camera position count minus one must lie from 2 to 5, and its background index must
        // equal chapter minus one.
        for (int big = 1; big <= screenData.MaxPassBigLevelSize; big++)
        {
            int size = screenData.RetuenLittleSize(big);
            Assert.InRange(size, 2, screenData.MaxPassLittleLevel);
            for (int little = 1; little <= size; little++)
            {
                screenData.InitLevelProperty(big, little, ScreenRankEnum.Common);
                Assert.NotEmpty(screenData.AtLevelMonsters);
                foreach (MonsterProperty m in screenData.AtLevelMonsters) Assert.True(m.Level >= 1 && m.CreateSize.Length > 0);
                Assert.Equal(screenData.RetuenLevelUnlockLevel(big, little), screenData.AtLevelBossMonster.Level);
                Assert.InRange(screenData.CameraPosiSize - 1, 2, 5);
                Assert.Equal(big - 1, screenData.BackTextureIndex);
            }
        }
        // These lookups fall outside the table: chapter 8 reports no stages, and stage 9 of
        // chapter 1 reports unlock level 0, while 1-1 unlocks at 1.
        Assert.Equal(0, screenData.RetuenLittleSize(8));
        Assert.Equal(1, screenData.RetuenLevelUnlockLevel(1, 1));
        Assert.Equal(0, screenData.RetuenLevelUnlockLevel(1, 9));

        // Registers a clip under the background-sound path for KuJing 1-1. Assert.Same then shows
        // the stage took exactly this asset.
        AudioClip forest = new AudioClip();
        EngineHost.AddAsset("Sound/界面背景/森林", forest);
        screenData.InitLevelProperty(1, 1, ScreenRankEnum.KuJing);
        Assert.Same(forest, screenData.ScreenBackSound);
        Assert.Equal("小飞龙", screenData.AtLevelMonsters[0].Name);
        Assert.Equal("木乃伊胎", screenData.AtLevelBossMonster.Name);
        Assert.Equal(10, screenData.AtLevelBossMonster.HPMultiply);
        Assert.Equal(3060, screenData.AnchorsRight);
        Assert.Equal(ScreenRankEnum.KuJing, screenData.Rank);
        // Both string helpers split comma lists: "1.5,2,1" becomes a Vector3 and "3,15,2" an int
        // array.
        Assert.Equal(new Vector3(1.5f, 2, 1), screenData.InScaleStringReturnVector3("1.5,2,1"));
        Assert.Equal(new[] { 3, 15, 2 }, screenData.CreateStrReturnIntArray("3,15,2"));

        // Under de-DE a culture-sensitive float parse does not treat the dot as a decimal point.
        // The asserts require 1.2 and 1.5 to come through intact, so the table must be read the
        // same way whatever the phone's language.
        OnCommaDecimalDevice(() => screenData.InitLevelProperty(1, 1, ScreenRankEnum.Common));
        Assert.Equal(1.2f, screenData.AtLevelBossMonster.ATKMultiply);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), screenData.AtLevelBossMonster.ModelScale);
    }

    [Fact]
    public void EveryBossBarHasAPositiveLayer()
    {
        BuildLevel();
        // Builds a real boss enemy for every stage so that its MaxHp comes from InitProperty. It
        // then checks that the bar derives a positive HP per layer, and passes the boss name as
        // the failure message.
        for (int big = 1; big <= screenData.MaxPassBigLevelSize; big++)
        {
            for (int little = 1; little <= screenData.RetuenLittleSize(big); little++)
            {
                screenData.InitLevelProperty(big, little, ScreenRankEnum.Common);
                MonsterProperty boss = screenData.AtLevelBossMonster;
                EnemyProperty enemy = new GameObject(boss.Name).AddComponent<EnemyProperty>();
                enemy.gameObject.AddComponent<EnemyAI>();
                enemy.InitProperty(boss.Level, boss.HPMultiply, boss.ATKMultiply, boss.DEFMultiply, true, ScreenRankEnum.Common);
                bossBar.InitBoosBar(enemy.MaxHp, enemy.MaxHp, boss.Name, boss.Level);
                Assert.True(bossBar.OneInBarHPQuantity > 0, boss.Name);
            }
        }
        // A weak boss: 100 / 1 * 1.2 - 300 is not positive, so the level's 500 a layer stays.
        bossBar.InitBoosBar(100, 100, "小飞龙", 1);
        Assert.Equal(500, bossBar.OneInBarHPQuantity);
        // 100 HP on a 500 layer fills 100 / 500 = 0.2 of the bar.
        Assert.Equal(0.2f, bossBar.HPBar.value, 4);
    }

    [Fact]
    public void EnemyStatsFollowLevelStageAndDifficulty()
    {
        BuildLevel();
        EnemyProperty enemy = Enemy("小飞龙", 10, false);
        // A level-10 common enemy on the Common rank.
        Assert.Equal(1650, enemy.MaxHp);
        Assert.Equal(300, enemy.ATK);
        Assert.Equal(350, enemy.DEF);
        Assert.Equal(40, enemy.Exp);
        Assert.False(enemy.GetComponent<EnemyAI>().IsEnrage);

        EnemyProperty boss = Enemy("幽灵将军", 10, true);
        // Re-initialising replaces the first stats. 3960 is 1650 × 2 × 1.2 and 450 is 300 × 1.5,
        // DEF is 350 × 1.08, and the boss flag turns on IsEnrage.
        boss.InitProperty(10, 2, 1.5f, 1, true, ScreenRankEnum.KuJing);
        Assert.Equal(3960, boss.MaxHp);
        Assert.Equal(450, boss.ATK);
        Assert.Equal((int)(350 * 1.08f), boss.DEF);
        Assert.Equal(571, boss.Exp);
        Assert.True(boss.GetComponent<EnemyAI>().IsEnrage);
    }

    [Fact]
    public void DyingEnemyGivesExperienceAndADyingBossClearsTheStage()
    {
        BuildLevel();
        screenData.InitLevelProperty(1, 1, ScreenRankEnum.Common);
        EnemyProperty enemy = Enemy("小飞龙", 1, false);
        EnemyProperty boss = Enemy("木乃伊胎", 1, true);
        boss.InitProperty(1, 10, 1.2f, 1.2f, true, ScreenRankEnum.Common);
        // One frame lets the boss bar appear with the boss's name and level.
        Frame();
        Assert.True(bossBar.ShowGa.activeSelf);
        Assert.Equal("Boss：木乃伊胎  LV.1", bossBar.BossName.text);

        // The enemy's own bar sits under the parent of hptextC. After ReduceHp(-30) it reads
        // 22/52.
        enemy.ReduceHp(-30);
        Assert.Equal(22f / 52f, enemy.hptextC.transform.parent.GetComponentInChildren<HPBarUI>().bar.value, 3);
        // 100 is more than the level-1 enemy has left, so after a frame it is destroyed. Unity's
        // == null is true for a destroyed object.
        enemy.ReduceHp(100);
        Frame();
        Assert.True(enemy == null);
        // A normal kill adds 20 experience, writes no level-up line and does not mark the stage as
        // cleared.
        Assert.Equal(20, hero.C_property.CurExp);
        Assert.DoesNotContain(info.lines, line => line.StartsWith("角色升至"));
        Assert.Equal(0, PlayerPrefs.GetInt("PassLittleLevel", 0));

        // X1 counts the full layers under the top one. After 300 damage the bar is on its last
        // layer, at 225 of 330.
        Assert.Equal("X1", bossBar.HPLabel.text);
        boss.ReduceHp(300);
        Assert.Equal(0, bossBar.atHPQuantity);
        Assert.Equal(225f / 330f, bossBar.HPBar.value, 3);
        // The boss kill clears the stage (PassLittleLevel 1), raises the hero to level 2 with 142
        // experience left, and logs exactly one level-up line.
        boss.ReduceHp(10000);
        Frame();
        Assert.True(boss == null);
        Assert.Equal(2, hero.C_property.Level);
        Assert.Equal(142, hero.C_property.CurExp);
        Assert.Equal(1, PlayerPrefs.GetInt("PassLittleLevel", 0));
        Assert.Single(info.lines, line => line.StartsWith("角色升至"));
        // The first advanced card costs 500. After the top-up, Advanced1 takes 500. When the drawn
        // reward's name starts with 金币, it also pays the amount written after those two
        // characters.
        Assert.Equal("消费500金币", passLevel.AdvancedGoldLab[0].text);
        Messenger.Broadcast<int>("AddGold", 1000);
        int gold = SaveManager.getInstance().relive;
        passLevel.Advanced1();
        string name = passLevel.AdvancedGoodsName[0].text;
        Assert.Equal(gold - 500 + (name.StartsWith("金币") ? int.Parse(name.Substring(2)) : 0), SaveManager.getInstance().relive);
    }

    [Fact]
    public void BossBarLayersColoursAndLaggingBack()
    {
        BuildLevel();
        // 10000 = 4 × 2100 + 1600, so the top layer holds 1600 of 2100 and the label counts the
        // four layers beneath. At this point the test expects a red front and a blue layer behind.
        bossBar.InitBoosBar(10000, 10000, "幽灵将军", 5);
        Assert.Equal(2100, bossBar.OneInBarHPQuantity);
        Assert.Equal("X4", bossBar.HPLabel.text);
        Assert.Equal(1600f / 2100f, bossBar.HPBar.value, 4);
        Frame();
        Assert.Equal(Color.red, bossBar.HPBar.foregroundWidget.color);
        Assert.Equal(new Color(0, 0, 1), bossBar.HPBackSprite.color);

        // 3000 = 1 × 2100 + 900, so the front drops to layer 1 at once and turns green. The back
        // bar still lags: it sits at depth 7 under a dark shade, falls at speed 1.0, and the label
        // keeps X4.
        bossBar.UpdateBossBar(3000, 10000);
        Frame();
        Assert.Equal(1, bossBar.atHPQuantity);
        Assert.Equal(Color.green, bossBar.HPBar.foregroundWidget.color);
        Assert.Equal(7, bossBar.HPBarBack.foregroundWidget.depth);
        Assert.Equal(new Color(0, 0, 0, 0.8f), bossBar.HPBackSpriteShade.color);
        Assert.Equal(1.0f, bossBar.BarBackReduceSpeed);
        Assert.Equal("X4", bossBar.HPLabel.text);

        // Five seconds of 0.05 s frames let the back bar reach layer 1. The label then reads X1,
        // the back bar returns to depth 3 and its speed to 0.1.
        Frame(100, 0.05f);
        Assert.Equal(1, bossBar.atBackHPQuantity);
        Assert.Equal("X1", bossBar.HPLabel.text);
        Assert.Equal(3, bossBar.HPBarBack.foregroundWidget.depth);
        Assert.Equal(0.1f, bossBar.BarBackReduceSpeed);

        // At zero HP, once the back bar has caught up, the layer behind turns fully transparent
        // and the front fill is hidden.
        bossBar.UpdateBossBar(0, 10000);
        Frame(100, 0.05f);
        Assert.Equal(new Color(0, 0, 0, 0), bossBar.HPBackSprite.color);
        Assert.False(bossBar.HPBar.foregroundWidget.gameObject.activeSelf);
    }

    [Fact]
    public void EnemyBarFollowsFacingAndHealthAndShowsDamageText()
    {
        BuildLevel();
        EnemyProperty enemy = Enemy("小飞龙", 1, false);
        // Unturned, the bar fills right to left and the name is rotated 180° about y. Turning the
        // enemy by 180° flips both.
        enemy.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        Frame();
        // The enemy's bar is the child Bar under hptextC's CreatePosi.
        HPBarUI bar = enemy.hptextC.CreatePosi.FindChild("Bar").GetComponent<HPBarUI>();
        Assert.Equal("1.小飞龙", bar.LaName.text);
        Assert.Equal(Color.green, bar.LaName.color);
        Assert.Equal(UIProgressBar.FillDirection.RightToLeft, bar.bar.fillDirection);
        Assert.Equal(180, bar.LaName.transform.localEulerAngles.y);
        enemy.transform.localEulerAngles = new Vector3(0, 180, 0);
        Frame();
        Assert.Equal(UIProgressBar.FillDirection.LeftToRight, bar.barBack.fillDirection);
        Assert.Equal(0, bar.LaName.transform.localEulerAngles.y);

        // The front bar jumps to 30/60 at once, and the back bar reaches it within ten 0.5 s
        // frames.
        enemy.hptextC.UpdateBar(30, 60);
        Frame(10, 0.5f);
        Assert.Equal(0.5f, bar.bar.value);
        Assert.Equal(0.5f, bar.barBack.value, 2);
        // At zero the front fill is hidden, while the back fill is still shown after one frame.
        enemy.hptextC.UpdateBar(0, 60);
        Frame();
        Assert.False(bar.bar.foregroundWidget.gameObject.activeSelf);
        Assert.True(bar.barBack.foregroundWidget.gameObject.activeSelf);

        // Damage text spawns as a root object named HDText with the given text and colour.
        enemy.hptextC.InstanceText("暴击-40", Color.red);
        HPTextUI text = GameObject.Find("HDText").GetComponent<HPTextUI>();
        Assert.Equal("暴击-40", text.label.text);
        Assert.Equal(Color.red, text.label.color);
        Assert.Null(text.transform.parent);
    }

    // The hero in battle, spawned by CharacterControl from the model CharacterReClothes chose.
    CharacterControl SpawnHero()
    {
        // CharacterControl spawns the model held by the hero's CharacterProperty, and the test
        // then checks for that same instance.
        CharacterControl control = new GameObject("CharacterControl").AddComponent<CharacterControl>();
        GameObject textHolder = TownScene.Make("HeroText", control.transform);
        textHolder.SetActive(false);
        // Gives the control its own damage-text spawner, placed at the control, so hits on the
        // hero produce HDText objects.
        control.myC_hdTextControl = textHolder.AddComponent<HPTextControl>();
        control.myC_hdTextControl.HDTextGa = BattleScene.TextPrefab();
        control.myC_hdTextControl.CreatePosi = control.transform;
        Frame();
        return control;
    }

    EnemyMoveAttack Shot(EnemyProperty enemy, float x)
    {
        // A bare bullet owned by the enemy moves its own transform and starts on the x axis. In
        // EnemyShotHurtsTheSpawnedHero, x = 3 misses and ±0.05 hits.
        EnemyMoveAttack shot = new GameObject("Bullet").AddComponent<EnemyMoveAttack>();
        shot.MovePosi = shot.transform;
        shot.myEnemyProperty = enemy;
        shot.transform.position = new Vector3(x, 0, 0);
        return shot;
    }

    [Fact]
    public void EnemyShotHurtsTheSpawnedHero()
    {
        BuildLevel();
        CharacterControl control = SpawnHero();
        Assert.Same(control.AtCharacterPrefab, hero.CharacterPrefab);
        Assert.Equal("Weapon0", Child(control.AtCharacterPrefab.transform.FindChild("Hand").gameObject, 0).name);
        EnemyProperty enemy = Enemy("小飞龙", 1, false);
        int full = hero.C_property.CurHp;

        EnemyMoveAttack far = Shot(enemy, 3);
        Frame();
        Assert.Equal(full, hero.C_property.CurHp);
        Assert.False(far == null);

        // A hit destroys the bullet, takes 19 HP, shows "-19" and leaves Damage false.
        EnemyMoveAttack near = Shot(enemy, 0.05f);
        Frame();
        Assert.True(near == null);
        Assert.False(control.Damage);
        Assert.Equal(full - 19, hero.C_property.CurHp);
        Assert.Equal("-19", GameObject.Find("HDText").GetComponent<HPTextUI>().label.text);

        hero.C_property.Add_EquipSecondPropertyValue(SecondPropertyEnum.HB, 10);
        // Removes the earlier text so that GameObject.Find returns the one from this shot.
        Object.Destroy(GameObject.Find("HDText"));
        Shot(enemy, -0.05f);
        Frame();
        // After HB is raised by 10, the third hit is expected to show 闪避 in white. The HP check
        // only bounds any loss to 9.
        Assert.InRange(hero.C_property.CurHp, full - 19 - 9, full - 19);
        HPTextUI dodge = GameObject.Find("HDText").GetComponent<HPTextUI>();
        Assert.Equal("闪避", dodge.label.text);
        Assert.Equal(Color.white, dodge.label.color);
    }

    [Fact]
    public void ParticleStaysWhereItWasPlaced()
    {
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(5, 2, 0);
        // InitParticlePosi places the particle at the target plus OffsetPist, (5,2,0) + (1,1,0) =
        // (6,3,0), with Rotation as its angles. It leaves the particle unparented, so moving the
        // target afterwards does not move it.
        EnemyParticleInit particle = new GameObject("Particle").AddComponent<EnemyParticleInit>();
        particle.OffsetPist = new Vector3(1, 1, 0);
        particle.Rotation = new Vector3(0, 0, 90);
        particle.InitParticlePosi(target.transform);
        target.transform.position = Vector3.zero;
        Assert.Null(particle.transform.parent);
        Assert.Equal(new Vector3(6, 3, 0), particle.transform.position);
        Assert.Equal(new Vector3(0, 0, 90), particle.transform.localEulerAngles);
    }

    [Fact]
    public void JoystickFollowsTheLeftThumbWithinItsRadius()
    {
        // Builds a UI camera next to the stick. The stick rests at local (300, 300).
        GameObject camera = new GameObject("UI Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        JoystackControlUI stick = new GameObject("Joystick").AddComponent<JoystackControlUI>();
        stick.transform.localPosition = new Vector3(300, 300, 0);
        Frame();

        Touch touch = new Touch();
        touch.phase = TouchPhase.Moved;
        // A drag to (460, 310) lies past the 150 radius, so the stick stops on that radius. The
        // snapped direction FiexdMovePosiNorm is exactly (1, 0, 0).
        touch.position = new Vector2(460, 310);
        EngineHost.SetTouches(touch);
        Frame();
        Assert.Equal(150, Vector3.Distance(stick.transform.localPosition, new Vector3(300, 300, 0)), 3);
        Assert.True(stick.MovePosiNorm.x > 0.99f);
        Assert.Equal(new Vector3(1, 0, 0), stick.FiexdMovePosiNorm);

        // A diagonal drag to (100, 500) snaps to (−0.65, 0.65), and a downward one to (310, 100)
        // snaps to (0, −0.8).
        touch.position = new Vector2(100, 500);
        EngineHost.SetTouches(touch);
        Frame();
        Assert.Equal(new Vector3(-0.65f, 0.65f, 0), stick.FiexdMovePosiNorm);
        Assert.Equal(150, Vector3.Distance(stick.transform.localPosition, new Vector3(300, 300, 0)), 3);
        touch.position = new Vector2(310, 100);
        EngineHost.SetTouches(touch);
        Frame();
        Assert.Equal(new Vector3(0, -0.8f, 0), stick.FiexdMovePosiNorm);

        // A touch at x 700 does not move the stick, which stays at rest.
        touch.position = new Vector2(700, 300);
        EngineHost.SetTouches(touch);
        Frame();
        Assert.Equal(new Vector3(300, 300, 0), stick.transform.localPosition);

        // Ending the touch puts the stick back at rest and zeroes both direction vectors.
        touch.position = new Vector2(310, 100);
        touch.phase = TouchPhase.Ended;
        EngineHost.SetTouches(touch);
        Frame();
        Assert.Equal(new Vector3(300, 300, 0), stick.transform.localPosition);
        Assert.Equal(Vector3.zero, stick.MovePosiNorm);
        Assert.Equal(Vector3.zero, stick.FiexdMovePosiNorm);
    }

    [Fact]
    public void StageClearSavesProgressThenDealsTheCards()
    {
        // Starts with 300 gold saved, which is less than the 500 the first advanced card costs.
        SaveManager.getInstance().relive = 300;
        SaveManager.getInstance().saveRelive();
        BuildLevel();
        Assert.False(passLevel.FanPaiGa.activeSelf);
        screenData.InitLevelProperty(1, 2, ScreenRankEnum.Common);
        // Clearing 1-2 saves progress as chapter 2, stage 0.
        passLevel.PassLevel();
        Assert.Equal(2, PlayerPrefs.GetInt("PassBigLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("PassLittleLevel"));
        // After a frame, time runs at 0.2 speed. DealCards runs until the cards show, and by then
        // normal speed is back.
        Frame();
        Assert.Equal(0.2f, Time.timeScale);
        DealCards();
        Assert.Equal(1f, Time.timeScale);
        // 1.5 s into the countdown, the label reads 5 s left.
        Frame(1, 1.5f);
        Assert.Equal("剩余时间：5S", passLevel.SurplusTimeLabel.text);

        // With 300 gold, Advanced1 leaves the shade off and the gold unchanged.
        passLevel.Advanced1();
        Assert.False(passLevel.BoxCollideShadeAdvanced.activeSelf);
        Assert.Equal(300, SaveManager.getInstance().relive);
        // Each common card gives either the gold in its name (the number after 金币) or one more
        // item in the knapsack. After all four cards the common shade is on.
        System.Action[] cards = { passLevel.Common1, passLevel.Common2, passLevel.Common3, passLevel.Common4 };
        for (int card = 0; card < 4; card++)
        {
            int gold = SaveManager.getInstance().relive;
            int gear = GearCount();
            cards[card]();
            string name = passLevel.CommonGoodsName[card].text;
            if (name.StartsWith("金币")) Assert.Equal(gold + int.Parse(name.Substring(2)), SaveManager.getInstance().relive);
            else Assert.Equal(gear + 1, GearCount());
        }
        Assert.True(passLevel.BoxCollideShadeCommon.activeSelf);

        // With 1000 more gold, Advanced2 opens its card and costs no more than 350 after any gold
        // reward.
        Messenger.Broadcast<int>("AddGold", 1000);
        int before = SaveManager.getInstance().relive;
        passLevel.Advanced2();
        Assert.True(passLevel.BoxCollideShadeAdvanced.activeSelf);
        Assert.NotEqual("", passLevel.AdvancedGoodsName[1].text);
        Assert.True(SaveManager.getInstance().relive >= before - 350);

        // Six more seconds end the flip: the cards fold away with the tween reversed, and the
        // return-to-town button shows.
        Frame(6, 1f);
        Assert.False(passLevel.FanPaiGa.activeSelf);
        Assert.True(passLevel.ReturnTownGa.activeSelf);
        Assert.Equal(AnimationOrTween.Direction.Reverse, passLevel.FanPaiGa.GetComponent<UIPlayTween>().lastDirection);
    }

    int GearCount()
    {
        // Sums the knapsack sizes over every EquipTypeEnum value.
        int n = 0;
        foreach (EquipTypeEnum t in System.Enum.GetValues(typeof(EquipTypeEnum))) n += hero.GetComponent<CharacterKnapsack>().GetAtKnapsackSize(t);
        return n;
    }

    // Runs the slowed frames and the flip delay until the cards are shown.
    void DealCards()
    {
        // Runs up to 100 frames of 0.1 s and stops as soon as FanPaiGa shows, so the test does not
        // depend on the exact delay.
        for (int i = 0; i < 100 && !passLevel.FanPaiGa.activeSelf; i++) Frame(1, 0.1f);
        Assert.True(passLevel.FanPaiGa.activeSelf);
    }

    [Fact]
    public void CountdownTurnsTheDefaultCard()
    {
        BuildLevel();
        screenData.InitLevelProperty(1, 1, ScreenRankEnum.Common);
        // With no slow motion, clearing 1-1 saves stage 1 and the cards appear at full speed.
        // Seven idle seconds run out the countdown, which plays the default common card forward,
        // fills card 0's name and shows the return button.
        passLevel.SlowSpeedTimeS = 0;
        passLevel.PassLevel();
        Assert.Equal(1, PlayerPrefs.GetInt("PassLittleLevel"));
        DealCards();
        Assert.Equal(1f, Time.timeScale);
        Frame(7, 1f);
        Assert.Equal(AnimationOrTween.Direction.Forward, passLevel.DefaultCommonPai.lastDirection);
        Assert.NotEqual("", passLevel.CommonGoodsName[0].text);
        Assert.True(passLevel.ReturnTownGa.activeSelf);
    }

    [Fact]
    public void ReplayingAnOlderChapterKeepsTheStageNumber()
    {
        // Saved progress 2/0 is ahead of 1-2, so clearing 1-2 keeps it. Clearing 3-1 goes past it
        // and saves 3/1.
        PlayerPrefs.SetInt("PassBigLevel", 2);
        PlayerPrefs.SetInt("PassLittleLevel", 0);
        BuildLevel();
        screenData.InitLevelProperty(1, 2, ScreenRankEnum.Common);
        passLevel.PassLevel();
        Assert.Equal(2, PlayerPrefs.GetInt("PassBigLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("PassLittleLevel"));

        screenData.InitLevelProperty(3, 1, ScreenRankEnum.Common);
        passLevel.PassLevel();
        Assert.Equal(3, PlayerPrefs.GetInt("PassBigLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("PassLittleLevel"));
    }

    // Stage 1-1 chosen on the map in the town, on the second difficulty, then the Loading scene and the battle.
    static BattleScene StartStageFromTheMap(TownScene town)
    {
        // Presses the map's first chapter and first stage, raises the rank once (KuJing, as the
        // battle tests assert) and loads. BattleScene.Loading must then land in the scene named
        // Level.
        town.Map.OnClickBigLevelA();
        town.Map.OnClickLittleLevelA();
        town.Map.UpRankLevel();
        town.Map.LoadLevel();
        BattleScene.Loading();
        Assert.Equal("Level", Application.loadedLevelName);
        EngineHost.NewScene();
        return BattleScene.Build();
    }

    [Fact]
    public void BattleCreatesTheStageChosenOnTheMap()
    {
        BattleScene.AddEnemyArt();
        TownScene town = TownScene.Build();
        BattleScene battle = StartStageFromTheMap(town);
        int made = 0;
        // For each monster row, counts the spawner children named after it. Each one needs the
        // row's level, 63 HP on KuJing, no enrage, and a bar label of "1." plus its name. Their
        // number must fall from CreateSize[0] to CreateSize[1].
        foreach (MonsterProperty row in town.ScreenData.AtLevelMonsters)
        {
            int count = 0;
            foreach (Transform t in battle.Spawner.transform)
            {
                EnemyProperty enemy = t.GetComponent<EnemyProperty>();
                if (t.name != row.Name) continue;
                count++;
                Assert.Equal(row.Level, enemy.Level);
                Assert.Equal(63, enemy.MaxHp);
                Assert.Equal(ScreenRankEnum.KuJing, enemy.EnemyRank);
                Assert.False(enemy.GetComponent<EnemyAI>().IsEnrage);
                Assert.Equal("1." + row.Name, enemy.hptextC.CreatePosi.FindChild("Bar").GetComponent<HPBarUI>().LaName.text);
            }
            Assert.InRange(count, row.CreateSize[0], row.CreateSize[1]);
            made += count;
        }
        // The one extra child is the boss.
        Assert.Equal(made + 1, ChildCount(battle.Spawner.gameObject));

        Transform bossModel = battle.Spawner.transform.FindChild("木乃伊胎");
        EnemyProperty boss = bossModel.GetComponent<EnemyProperty>();
        Assert.True(boss.IsBoss && boss.GetComponent<EnemyAI>().IsEnrage);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), bossModel.localScale);
        // 630 is ten times the 63 of the common enemies, matching the HPMultiply of 10 for this
        // boss on KuJing.
        Assert.Equal(630, boss.MaxHp);
        Assert.Equal(36, boss.ATK);
        Assert.Equal("Boss：木乃伊胎  LV.1", battle.BossBar.BossName.text);
        Assert.Equal("X1", battle.BossBar.HPLabel.text);
    }

    [Fact]
    public void ReturnToTownFindsTheSameHero()
    {
        BattleScene.AddEnemyArt();
        TownScene town = TownScene.Build();
        // Gold given before the battle must still be there in town: 1000 + 100 = 1100. The
        // knapsack must be the same object after both scene changes.
        Messenger.Broadcast<int>("AddGold", 1000);
        BattleScene battle = StartStageFromTheMap(town);
        battle.PassLevel.ReturnTownGa.GetComponent<LoadScreen>().LoadGameScreen();
        BattleScene.Loading();
        Assert.Equal("GamePrepare", Application.loadedLevelName);
        EngineHost.NewScene();
        TownScene again = TownScene.Build();
        Assert.Same(town.Knapsack, again.Knapsack);
        Messenger.Broadcast<int>("AddGold", 100);
        Assert.Equal(1100, SaveManager.getInstance().relive);
        Assert.Equal("金币:1100", again.Gold.goldText.text);
    }
}
