/*
 * Checks the statue and robot health components by sending repeated OnTriggerEnter messages from a
 * Stone-tagged collider and an untagged one. A GameManager holds an inactive success panel, and
 * tests read that panel to see whether a level reports success. Statue wires every field
 * firstlevel uses, with the blast hidden and the dust, aura and statue shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The statue (firstlevel) and the two robots (healtthhh, healtthhh1).
/// </summary>
public class LevelTests : SceneTest
{
    readonly GameObject successPanel;
    readonly Collider stone;
    readonly Collider rock;

    public LevelTests()
    {
        successPanel = new GameObject("SuccessPanel");
        successPanel.SetActive(false);
        new GameObject("GameManager").AddComponent<GameManager>().successPanel = successPanel;
        stone = Tagged("Stone", "Stone").AddComponent<CapsuleCollider>();
        rock = Tagged("Rock", "Untagged").AddComponent<CapsuleCollider>();
    }

    /// <summary>
    /// Sends the same trigger message as many times as asked, with nothing in between, so no frame
    /// runs between throws.
    /// </summary>
    static void Throw(Component target, Collider thrown, int times)
    {
        for (int hit = 0; hit < times; hit++)
        {
            target.gameObject.SendMessage("OnTriggerEnter", thrown);
        }
    }

    firstlevel Statue()
    {
        GameObject mainn = new GameObject("Level");
        firstlevel level = mainn.AddComponent<firstlevel>();
        level.mainn = mainn;
        level.imgg = mainn.AddComponent<Image>();
        level.dirrt = new GameObject("Dirt");
        level.blast = new GameObject("Blast");
        level.blast.SetActive(false);
        level.aura = new GameObject("Aura");
        level.statue = new GameObject("Statue");
        return level;
    }

    [Fact]
    public void Statue_falls_at_the_51st_stone_and_success_follows_2_s_later()
    {
        firstlevel level = Statue();
        // At 10 per stone, 50 stones bring 500 to 0 and the statue still stands. The 51st stone
        // makes it fall.
        Throw(level, stone, 50);
        Assert.True(level.statue.activeSelf);
        Throw(level, stone, 1);
        Assert.True(level.blast.activeSelf);
        Assert.False(level.statue.activeSelf || level.aura.activeSelf || level.dirrt.activeSelf);
        Assert.DoesNotContain("complte", Output(() => Throw(level, stone, 1)));
        // The success panel appears between 1.9 and 2.1 s after the fall, and the level object is
        // hidden by 4.1 s.
        Host.Run(1.9f);
        Assert.False(successPanel.activeSelf);
        Host.Run(0.2f);
        Assert.True(successPanel.activeSelf);
        Assert.True(level.mainn.activeSelf);
        Host.Run(2f);
        Assert.False(level.mainn.activeSelf);
    }

    [Fact]
    public void Statue_takes_only_stones_each_showing_dust_for_1_s()
    {
        firstlevel level = Statue();
        // Hiding the dust first shows that only the stone turns it back on.
        level.dirrt.SetActive(false);
        Throw(level, rock, 1);
        Assert.Equal(500, level.healthh);
        Assert.False(level.dirrt.activeSelf);
        Throw(level, stone, 1);
        Assert.Equal(490, level.healthh);
        Assert.Equal(0.9f, level.imgg.fillAmount, 3);
        Assert.True(level.dirrt.activeSelf);
        Host.Run(1.1f);
        Assert.False(level.dirrt.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Robot_dies_at_the_21st_hit_and_is_removed_2_s_later(bool reportsSuccess)
    {
        GameObject robot = new GameObject("Robot");
        // The two component types are unrelated but use the same field names, so dynamic lets one
        // body test both.
        dynamic health = reportsSuccess ? robot.AddComponent<healtthhh>() : robot.AddComponent<healtthhh1>();
        health.imggg = robot.AddComponent<Image>();
        health.anim = robot.AddComponent<Animator>();
        health.victoryrobot = robot;
        // The rock lowers healthhh to 190 yet leaves fill at 1. With it, the 20 stones that follow
        // make the 21st hit the one that kills.
        Throw(robot.transform, rock, 1);
        Assert.Equal(190, health.healthhh);
        Assert.Equal(1f, health.imggg.fillAmount);
        Throw(robot.transform, stone, 19);
        Assert.False(health.anim.GetCurrentAnimatorStateInfo(0).IsTag("Die"));
        Throw(robot.transform, stone, 1);
        Assert.True(health.anim.GetCurrentAnimatorStateInfo(0).IsTag("Die"));
        Assert.DoesNotContain("zeroo", Output(() => Throw(robot.transform, stone, 1)));
        Host.Run(1.9f);
        // UnityEngine.Object converts to false once it is destroyed, which shows the robot is
        // removed between 1.9 and 2.1 s.
        Assert.True(robot);
        Host.Run(0.2f);
        Assert.False(robot);
        Assert.Equal(reportsSuccess, successPanel.activeSelf);
    }
}
