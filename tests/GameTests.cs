/*
 * Tests the game through the scenes that Host builds: each test calls Host.Load for a fresh
 * SampleScene, drives it with Host.Command and Host.Frame, then checks fields of GameManager,
 * EnemyManager and Shop and their labels. GameManager.instance, Time, Random and Host's fields are
 * static and outlive a test, which is why the tests stay in one class and run one at a time. Some
 * tests set fields directly, such as level, xp, money or hp, to reach a case without playing up to
 * it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, through the scenes as host/ builds and runs them. The scenes live in static
/// state, so these tests stay in one class, which xunit runs one at a time.
/// </summary>
public class GameTests
{
    static GameManager Game => GameManager.instance;

    static Enemy CurEnemy => EnemyManager.instance.curEnemy;

    /// <summary>
    /// Each frame is 1/60 s, so 60 frames make one second.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }

    static void Kill()
    {
        // At 1 hp, one click at the starting damage modifier kills the enemy.
        CurEnemy.curHp = 1;
        Host.Command("click");
    }

    /// <summary>
    /// In the open shop, presses the command with no hearts, which is refused, then with one.
    /// </summary>
    static void BuyWithAHeart(string command)
    {
        Host.Load("SampleScene");
        Host.Command("shop");
        Host.Command(command);
        // With no hearts the first press is refused and leaves the count at 0; the second spends
        // the one heart given.
        Assert.Equal(0, Game.hearts);
        Game.hearts = 1;
        Host.Command(command);
        Assert.Equal(0, Game.hearts);
    }

    [Fact]
    public void MainMenu_PlayLoadsSampleScene_QuitEndsTheRun()
    {
        StringWriter output = new StringWriter();
        Host.Run(new StringReader("quit\nplay\n"), output);
        Assert.Equal(2, output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Length);
        Assert.Equal("MainMenu", Host.scene);

        // Cleared so that NotNull proves the new Load set it again, since the field outlives the
        // first run.
        GameManager.instance = null;
        Host.Run(new StringReader("play\n"), output);
        Assert.Equal("SampleScene", Host.scene);
        Assert.NotNull(Game);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Enemy"));
    }

    [Fact]
    public void Fighting_ClickDamagesAndPays_KillReplacesTheEnemyAndPaysTheBonus()
    {
        Host.Load("SampleScene");
        Enemy first = CurEnemy;
        Host.Command("click");
        // Enemy 0 has 10 hp, so one click leaves 9 and a 0.9 bar.
        Assert.Equal(9, first.curHp);
        Assert.Equal(0.9f, first.healthBarFill.fillAmount, 0.001f);
        Assert.Equal(1, Game.money);

        Kill();
        Assert.True(first == null);
        Assert.NotNull(CurEnemy);
        Assert.Equal(1, CurEnemy.healthBarFill.fillAmount);
        // 1 money for each of the two clicks, plus the level 0 kill bonus of 350; xp 10 is enemy
        // 0's ExpToGive.
        Assert.Equal(1 + 1 + 350, Game.money);
        Assert.Equal(10, Game.xp);
    }

    [Fact]
    public void LevelUp_RaisesTheLevel_GrowsMaxXp_RefillsHealth()
    {
        Host.Load("SampleScene");
        // 90 + 10 from the kill reaches maxXp 100, so the level rises, xp resets, maxXp becomes
        // 150 and health is refilled.
        Game.xp = 90;
        Game.curPlayerHp = 50;
        Kill();
        Assert.Equal(1, Game.level);
        Assert.Equal("Level 1", Game.levelText.text);
        Assert.Equal(0, Game.xp);
        Assert.Equal(150, Game.maxXp);
        Assert.Equal(200, Game.curPlayerHp);
    }

    [Fact]
    public void AutoClicker_RefusedWhenShort_BoughtItHitsOnceASecond()
    {
        Host.Load("SampleScene");
        Host.Command("shop");
        // One below the level 0 price of 1600, so the purchase is refused.
        Game.money = 1599;
        Host.Command("auto");
        Assert.Equal(1599, Game.money);
        Assert.Empty(Game.autoClick.autoClick);

        Game.money = 1600;
        Host.Command("auto");
        Assert.Equal(0, Game.money);
        Assert.Equal("1", Game.autoClick.quantityText.text);
        // No hit in the first 58 frames; by frame 239, about four seconds, 3 or 4 hits have
        // landed.
        Frames(58);
        Assert.Equal(10, CurEnemy.curHp);
        Frames(181);
        Assert.InRange(CurEnemy.curHp, 6, 7);
    }

    [Fact]
    public void DamageUpgrade_CostsAHeart_RaisesTheModifierAndTheNextPrice()
    {
        BuyWithAHeart("damage");
        Assert.Equal(1.25f, Game.dmgModifier);
        Assert.Equal("1.25x", Host.shop.dmgMultiText.text);
        Assert.Equal("Cost: 2", Host.shop.heartsCostText.text);
        Host.Command("click");
        // 10 - 1.25 = 8.75.
        Assert.Equal(8.75f, CurEnemy.curHp);
    }

    [Fact]
    public void Armour_CostsAHeart_CutsTheDrainByFivePercent()
    {
        BuyWithAHeart("armour");
        Assert.Equal("0.05x", Game.armourText.text);
        Game.level = 2;
        Frames(60);
        // At level 2 health drains 1 a second; 5% armour makes it 0.95.
        Assert.Equal(200 - 0.95f, Game.curPlayerHp, 0.01f);
    }

    [Fact]
    public void HeartsForMoney_RefusedUnder5000_ElseCosts5000()
    {
        Host.Load("SampleScene");
        Host.Command("shop");
        // One below the 5000 price.
        Game.money = 4999;
        Host.Command("hearts");
        Assert.Equal(4999, Game.money);
        Assert.Equal(0, Game.hearts);

        Game.money = 5000;
        Host.Command("hearts");
        Assert.Equal(0, Game.money);
        Assert.Equal("x 1", EnemyManager.instance.heartText.text);
    }

    [Fact]
    public void Shop_OpensAndClosesAndShowsThePrices()
    {
        Host.Load("SampleScene");
        Host.Command("shop");
        Assert.True(Host.shop.shopPanel.activeSelf);
        Shop s = Host.shop;
        Assert.Equal(new[] { "Cost: 1600", "Cost: 1", "1x", "Cost: 5000", "Cost: 1" },
            new[] { s.costText.text, s.heartsCostText.text, s.dmgMultiText.text, s.heartsCostsText.text, s.armourCostPrice.text });
        Host.Command("shop");
        Assert.False(s.shopPanel.activeSelf);
        Host.Command("shop");
        Host.Command("close");
        Assert.False(s.shopPanel.activeSelf);
    }

    [Fact]
    public void HealthAndLives_DrainFromLevel2_EachEmptyHealthCostsALife_ThenYouLose()
    {
        Host.Load("SampleScene");
        Game.level = 1;
        // No drain at level 1; at level 2, 60 frames take 1 hp.
        Frames(60);
        Assert.Equal(200, Game.curPlayerHp);
        Game.level = 2;
        Frames(60);
        Assert.Equal(199, Game.curPlayerHp, 0.01f);

        Enemy enemy = CurEnemy;
        for (int lost = 1; lost <= 3; lost++)
        {
            // One frame empties health, which hides the last shown life (index 2, then 1, then 0)
            // and refills health to 200.
            Game.curPlayerHp = 0.01f;
            Frames(1);
            Assert.Equal(3 - lost, Game.lives.Count(l => l.activeSelf));
            Assert.False(Game.lives[3 - lost].activeSelf);
            Assert.Equal(200, Game.curPlayerHp, 0.1f);
        }
        Assert.True(Game.youLose.activeSelf);
        Assert.True(enemy == null);
        // Frames after the loss must still run with no enemy.
        Frames(2);
    }

    [Fact]
    public void Win_AtLevel12_ItsButtonLoadsTheMainMenu()
    {
        Host.Load("SampleScene");
        Game.level = 11;
        // The kill's xp lifts level 11 to 12, which shows YouWin and lets "menu" through.
        Game.xp = Game.maxXp;
        Kill();
        Assert.True(Game.youWin.activeSelf);
        Host.Command("menu");
        Assert.Equal("MainMenu", Host.scene);
    }

    [Fact]
    public void Tutorial_NextStepsThroughFivePanelsThenHidesTheLast()
    {
        Host.Load("SampleScene");
        TutManager t = Host.tutorial;
        GameObject[] panels = { t.tut01, t.tut02, t.tut03, t.tut04, t.tut05 };
        for (int i = 0; i < panels.Length; i++)
        {
            Assert.Equal(new[] { i }, Enumerable.Range(0, 5).Where(p => panels[p].activeSelf));
            Host.Command("next");
        }
        Assert.DoesNotContain(panels, p => p.activeSelf);
    }

    [Fact]
    public void SpawnEnemy_PicksPrefabsByLevel()
    {
        Host.Load("SampleScene");
        // A fixed seed keeps the picks repeatable; 200 spawns per level should reach every allowed
        // prefab.
        UnityEngine.Random.InitState(1);
        (int level, int first, int count)[] rows = { (0, 0, 1), (2, 0, 2), (5, 2, 6), (9, 7, 7), (11, 14, 4) };
        foreach ((int level, int first, int count) in rows)
        {
            Game.level = level;
            int[] picked = Enumerable.Range(0, 200).Select(i =>
            {
                EnemyManager.instance.SpawnEnemy();
                // maxHp is 10(i+1), so this gives back prefab index i: level 5 should yield 2 to
                // 7.
                return CurEnemy.maxHp / 10 - 1;
            }).Distinct().OrderBy(i => i).ToArray();
            Assert.Equal(Enumerable.Range(first, count), picked);
        }
    }

    [Fact]
    public void Kill_DropsAHeartOnARollOf5OrLess_HealsUpToMaxPlayerHp()
    {
        Host.Load("SampleScene");
        UnityEngine.Random.InitState(2);
        // Too high for 300 kills to level up, so level-dependent values stay fixed.
        Game.maxXp = 1e9f;
        bool rolledFive = false;
        for (int i = 0; i < 300; i++)
        {
            float hearts = Game.hearts;
            Kill();
            rolledFive |= EnemyManager.instance.randomHeart == 5;
            Assert.Equal(hearts + (EnemyManager.instance.randomHeart <= 5 ? 1 : 0), Game.hearts);
        }
        // Proves the boundary roll of 5 was met and counted.
        Assert.True(rolledFive);

        Game.curPlayerHp = 50;
        Kill();
        // Heal of 10 from enemy 0, the only one level 0 spawns: 50 becomes 60, and 195 stops at
        // the 200 maximum.
        Assert.Equal(60, Game.curPlayerHp);
        Game.curPlayerHp = 195;
        Kill();
        Assert.Equal(200, Game.curPlayerHp);
    }

    [Fact]
    public void PricesKillBonusAndMaxHealth_FollowTheLevel()
    {
        Host.Load("SampleScene");
        (int level, int autoClick, float bonus, float hearts)[] rows =
        {
            (0, 1600, 350, 5000), (1, 1600, 400, 5000), (2, 1600, 480, 5000), (3, 1600, 560, 5000),
            (4, 5000, 800, 5000), (8, 15000, 1600, 8000), (10, 30000, 2800, 15000)
        };
        foreach ((int level, int autoClick, float bonus, float hearts) in rows)
        {
            Game.level = level;
            // One frame after the level change updates the prices and the kill bonus.
            Host.Frame();
            Assert.Equal((autoClick, bonus, hearts), (Game.autoClick.autoClickPrice, Game.deadMoney, Game.autoClick.heartsConvertPrice));
        }

        Host.Load("SampleScene");
        Game.level = 8;
        Host.Frame();
        Assert.Equal((400, 400), (Game.maxPlayerHp, Game.curPlayerHp));
        Game.curPlayerHp = 100;
        Host.Frame();
        Assert.Equal(400, Game.maxPlayerHp);
        // Level 8 raises health to 400 once; afterwards it drains rather than refilling each
        // frame.
        Assert.InRange(Game.curPlayerHp, 99, 100);
    }
}
