/*
 * Builds a small scene around a player with a HealthManager and AttackTaker, spawns enemies with
 * four attack-zone colliders, and steps the static clock in 1/64 s frames to check chasing, attack
 * timing, damage, cooldown and death. Hits are delivered by sending OnTriggerEnter or
 * OnCollisionEnter messages directly, so no physics contact is needed. The base constructor clears
 * the scene first, so each test gets a fresh player at the origin.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// The enemy (Enemy_AI_Fight), hits (AttackTaker, AttackGiver, HealthManager) and the traffic car.
/// </summary>
public class CombatTests : SceneTest
{
    readonly GameObject player;

    /// <summary>
    /// Registers the player as curr_Player on a GameController-tagged object, so the scene has a
    /// controller that points at this player.
    /// </summary>
    public CombatTests()
    {
        player = Tagged("Player", "Player");
        player.AddComponent<HealthManager>();
        player.AddComponent<AttackTaker>().mainObj = player;
        Tagged("GameController", "GameController").AddComponent<GameController>().curr_Player = player;
    }

    /// <summary>
    /// Places the enemy at z = distance, which is its distance from the origin-placed player, and
    /// gives it four separate Hit-tagged attack zones of 10 damage each. Off_AttackColliders runs
    /// before the first frame, and one frame is advanced before the enemy is returned.
    /// </summary>
    static Enemy_AI_Fight Enemy(float distance)
    {
        GameObject enemy = Tagged("Enemy", "Enemy");
        enemy.transform.position = new Vector3(0f, 0f, distance);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<HealthManager>();
        enemy.AddComponent<AttackTaker>().mainObj = enemy;
        Enemy_AI_Fight fight = enemy.AddComponent<Enemy_AI_Fight>();
        fight.AttackCollider = Enumerable.Range(0, 4).Select(i => Giver("AttackZone", "Hit", 10)).ToArray();
        fight.Off_AttackColliders();
        Host.Frame(1f / 64f);
        return fight;
    }

    static CapsuleCollider Giver(string name, string tag, int damage)
    {
        GameObject obj = Tagged(name, tag);
        obj.AddComponent<AttackGiver>().DamageToGiveval = damage;
        return obj.AddComponent<CapsuleCollider>();
    }

    static int Health(GameObject obj) => obj.GetComponent<HealthManager>().health;

    /// <summary>
    /// Runs frames until the condition holds, for 20 s at most, and returns the seconds it took.
    /// </summary>
    static float RunUntil(Func<bool> condition)
    {
        // The condition is checked before each frame, so this returns 0 if it already holds. After
        // 20 s it returns at least 20, which fails the callers' range checks.
        float start = Time.time;
        while (!condition() && Time.time - start < 20f)
        {
            Host.Frame(1f / 64f);
        }
        return Time.time - start;
    }

    [Fact]
    public void Enemy_chases_stops_turns_and_attacks_after_4_s_engaged()
    {
        Enemy_AI_Fight fight = Enemy(20f);
        Animator anim = fight.GetComponent<Animator>();
        RunUntil(() => Vector3.Distance(fight.transform.position, player.transform.position) <= 5f);
        // Allows a 0.1 s window after reaching 5 units, about six frames at 1/64 s.
        Assert.InRange(RunUntil(() => fight.tempattacknum != 0), 4f, 4.1f);
        Assert.InRange(Vector3.Distance(fight.transform.position, player.transform.position), 4.9f, 5f);
        // Starting at +z and facing the player at the origin means looking down -z, which is a yaw
        // of 180.
        Assert.InRange(fight.transform.eulerAngles.y, 179f, 181f);
        // Maps the attack number to the one zone expected to be on. For example, attack 5 maps to
        // zone 2.
        int zone = new[] { 0, 0, 1, 1, 1, 2, 2, 1, 3 }[fight.tempattacknum];
        Assert.Equal(new[] { zone }, Enumerable.Range(0, 4).Where(i => fight.AttackCollider[i].enabled));
        Assert.Equal(fight.tempattacknum, anim.GetInteger("Attacknum"));
        // The Attacknum parameter resets within 0.85 s while the zone stays on, and the zone is
        // off by 1.05 s.
        Host.Run(0.85f);
        Assert.Equal(0, anim.GetInteger("Attacknum"));
        Assert.True(fight.AttackCollider[zone].enabled);
        Host.Run(0.2f);
        Assert.False(fight.AttackCollider[zone].enabled);
    }

    [Fact]
    public void Enemy_does_not_follow_a_player_beyond_25()
    {
        Enemy_AI_Fight fight = Enemy(26f);
        Host.Run(1f);
        // 26 is beyond the 25-unit follow range, so z must stay exactly unchanged.
        Assert.Equal(26f, fight.transform.position.z);
    }

    [Fact]
    public void Hit_trigger_costs_the_givers_damage_then_1_5_s_of_cooldown()
    {
        Host.Frame(1f / 64f);
        // An untagged giver does no damage, and 100 is the starting health.
        player.SendMessage("OnTriggerEnter", Giver("Rock", "Untagged", 10));
        Assert.Equal(100, Health(player));
        CapsuleCollider zone = Giver("AttackZone", "Hit", 10);
        player.SendMessage("OnTriggerEnter", zone);
        Assert.Equal(90, Health(player));
        // At 1.4 s the 1.5 s cooldown still blocks the hit. At 1.6 s it has expired, so the next
        // hit costs 10.
        Host.Run(1.4f);
        player.SendMessage("OnTriggerEnter", zone);
        Assert.Equal(90, Health(player));
        Host.Run(0.2f);
        player.SendMessage("OnTriggerEnter", zone);
        Assert.Equal(80, Health(player));
    }

    [Fact]
    public void Bullets_hit_an_enemy_every_time_a_player_once_per_1_5_s_and_only_under_their_names()
    {
        Enemy_AI_Fight fight = Enemy(30f);
        Collision bullet = new Collision(Giver("bullet_rocket_Low(Clone)", "Hit", 10));
        Collision other = new Collision(Giver("bullet_laser(Clone)", "Hit", 10));
        // The enemy takes both rocket hits (100 → 80) and ignores the laser name. The player takes
        // only the first, because the repeat falls inside its cooldown.
        foreach (Collision hit in new[] { bullet, bullet, other })
        {
            fight.gameObject.SendMessage("OnCollisionEnter", hit);
            player.SendMessage("OnCollisionEnter", hit);
        }
        Assert.Equal(80, Health(fight.gameObject));
        Assert.Equal(90, Health(player));
        Host.Run(1.6f);
        player.SendMessage("OnCollisionEnter", bullet);
        Assert.Equal(80, Health(player));
    }

    [Fact]
    public void Enemy_at_0_health_is_dead_and_stops()
    {
        Enemy_AI_Fight fight = Enemy(20f);
        // Two 50-damage hits take 100 to 0, and only the second marks the enemy dead.
        Collision bullet = new Collision(Giver("bullet_normalgun(Clone)", "Hit", 50));
        fight.gameObject.SendMessage("OnCollisionEnter", bullet);
        Assert.False(fight.isDead);
        fight.gameObject.SendMessage("OnCollisionEnter", bullet);
        Assert.True(fight.isDead);
        Host.Frame(1f / 64f);
        Assert.False(fight.navAgent.enabled);
        Vector3 position = fight.transform.position;
        Host.Run(10f);
        Assert.Equal(position.z, fight.transform.position.z);
        Assert.Equal(0, fight.tempattacknum);
    }

    [Fact]
    public void Traffic_car_in_an_attack_zone_is_logged()
    {
        GameObject zone = Giver("AttackZone", "Hit", 10).gameObject;
        // Output captures Console text, so the untagged object must log nothing at all.
        Assert.Contains("trigggger", Output(() => zone.SendMessage("OnTriggerEnter", Giver("Car", "TrafficCar", 0))));
        Assert.Equal("", Output(() => zone.SendMessage("OnTriggerEnter", Giver("Truck", "Untagged", 0))));
    }
}
