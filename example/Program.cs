// The start: builds one scene as the editor would, joins every script of src/ as the game does, and
// runs its frames on the Unity stand-in, playing the physics and clicks that a player would cause.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// Ads: the settings, then the icon with a child, shown, rotated, clicked, closed and back.
Application.persistentDataPath = Directory.CreateTempSubdirectory("ads").FullName;
// Reads its settings in a coroutine that Start begins, so nothing is parsed until the first frame
// has run.
ReaderXMLController reader = new GameObject("ReaderXML").AddComponent<ReaderXMLController>();
// A path given on the command line replaces the sample settings; a plain path is read from disk,
// an http one is downloaded.
reader.xml_url = args.Length > 0 ? args[0] : "example/ads.xml";
// 0.1 s at 1/64 s a frame rounds to 6 frames. Frame 1 calls Start, which runs the routine to its
// yield on a WWW that has already loaded, and frame 2 resumes it to parse, so the settings are in
// before the icon starts.
Host.Run(0.1f);
Console.WriteLine($"[ads] settings read: {reader.is_ParsingDone}, icons: {reader.Iconlist.Count}");
GameObject icon = new GameObject("AdIcon");
// The icon stays inactive while its parts are added, so each AddComponent runs only Awake; the
// SetActive(true) below then sends OnEnable to every script of the icon at once, with the child
// already attached.
icon.SetActive(false);
RawImage iconImage = icon.AddComponent<RawImage>();
GameObject child = new GameObject("AdIconChild");
child.AddComponent<RawImage>();
child.transform.parent = icon.transform;
// The child is parented first; switching the icon on later does not reach it, because only
// children that are active themselves are notified.
child.SetActive(false);
AdIcon_Shower shower = icon.AddComponent<AdIcon_Shower>();
icon.SetActive(true);
Host.Run(0.1f);
ShowAd("shown");
// The cache file is named from the package plus the link key, such as com.example.one1.png for
// link key 1.
Console.WriteLine($"[ads] cached: {File.Exists(Path.Combine(Application.persistentDataPath, shower.temp_addpackage + reader.icon_linkKey + ".png"))}");
// Host.Run rounds to whole frames, so the stage times are approximate: 3 s is 192 frames, while
// 1.8 s is 115 frames, about 1.797 s.
Host.Run(3f);
ShowAd("at 3 s");
Host.Run(1.8f);
ShowAd("at 4.8 s");
Host.Run(5.8f);
ShowAd("at 10.6 s, next cycle");
// Clicks are played by calling the handlers directly: first the icon, then its close cross.
shower.on_Icon_Click();
shower.OnCrossbtn();
ShowAd("closed");
Host.Run(10f);
ShowAd("10 s later");

// Combat: an enemy chases the player and attacks, bullets kill it, a traffic car enters a zone.
GameObject player = Tagged("Player", "Player");
HealthManager playerHealth = player.AddComponent<HealthManager>();
player.AddComponent<AttackTaker>().mainObj = player;
Tagged("GameController", "GameController").AddComponent<GameController>().curr_Player = player;
GameObject enemy = Tagged("Enemy", "Enemy");
enemy.transform.position = new Vector3(0f, 0f, 20f);
enemy.AddComponent<Animator>();
enemy.AddComponent<Rigidbody>();
NavMeshAgent agent = enemy.AddComponent<NavMeshAgent>();
HealthManager enemyHealth = enemy.AddComponent<HealthManager>();
enemy.AddComponent<AttackTaker>().mainObj = enemy;
// Animator, Rigidbody, NavMeshAgent and HealthManager come first because AddComponent runs Awake
// at once, so the fight script's Awake can already find them.
Enemy_AI_Fight fight = enemy.AddComponent<Enemy_AI_Fight>();
// Makes four attack zones, AttackZone0 to AttackZone3, each a disabled collider under the enemy
// whose AttackGiver deals 10.
fight.AttackCollider = Enumerable.Range(0, 4).Select(AttackZone).ToArray();
Host.Run(5f);
ShowEnemy("after 5 s of chase");
CapsuleCollider zone = null;
// Steps 1/64 s frames, at most 640 of them (10 s), until the fight script enables one of the
// zones, which marks an attack.
for (int frame = 0; frame < 64 * 10 && zone == null; frame++)
{
    Host.Frame(1f / 64f);
    zone = fight.AttackCollider.FirstOrDefault(c => c.enabled);
}
// With no physics, the hit is played by sending OnTriggerEnter with the enabled zone to every
// script on the player.
player.SendMessage("OnTriggerEnter", zone);
Console.WriteLine($"[combat] enemy attack {fight.tempattacknum} through {zone.gameObject.name}: player health {playerHealth.health}");
GameObject bullet = Tagged("bullet_normalgun(Clone)", "Hit");
bullet.AddComponent<AttackGiver>().DamageToGiveval = 25;
// Each shot adds a fresh collider to the bullet, so every Collision leads back to its AttackGiver
// of 25; four hits of 25 take a full 100 to 0.
for (int shot = 0; shot < 4; shot++)
{
    enemy.SendMessage("OnCollisionEnter", new Collision(bullet.AddComponent<CapsuleCollider>()));
}
// One more second of frames lets the fight script's Update react to isDead.
Host.Run(1f);
ShowEnemy($"after 4 bullets, health {enemyHealth.health}");
// Sent to the zone's own object, where AttackGiver is the only script that can receive it.
zone.gameObject.SendMessage("OnTriggerEnter", Tagged("TrafficCar", "TrafficCar").AddComponent<CapsuleCollider>());

// The statue level: 51 stones; then two robots, 21 stones each.
GameObject successPanel = new GameObject("SuccessPanel");
successPanel.SetActive(false);
// GameManager's Awake runs inside AddComponent and sets the static instance, so a level can reach
// this panel through GameManager.instance.
new GameObject("GameManager").AddComponent<GameManager>().successPanel = successPanel;
GameObject mainn = new GameObject("Level");
firstlevel level = mainn.AddComponent<firstlevel>();
level.mainn = mainn;
level.imgg = mainn.AddComponent<Image>();
level.dirrt = new GameObject("Dirt");
level.blast = new GameObject("Blast");
level.blast.SetActive(false);
level.aura = new GameObject("Aura");
level.statue = new GameObject("Statue");
Collider stone = Tagged("Stone", "Stone").AddComponent<CapsuleCollider>();
// 51 OnTriggerEnter messages with the Stone collider go to the scripts on the level object; its
// Image is no script and gets none.
Throw(mainn, 51);
Console.WriteLine($"[statue] bar {level.imgg.fillAmount}, blast {level.blast.activeSelf}, statue {level.statue.activeSelf}, success {successPanel.activeSelf}");
Host.Run(2f);
Console.WriteLine($"[statue] 2 s later: success {successPanel.activeSelf}, level shown {mainn.activeSelf}");
Host.Run(2f);
Console.WriteLine($"[statue] 4 s later: level shown {mainn.activeSelf}");
KillRobot(new GameObject("Robot").AddComponent<healtthhh>());
KillRobot(new GameObject("Robot1").AddComponent<healtthhh1>());

void ShowAd(string stage)
{
    // Prints the package only while the icon is active and its RawImage is enabled; the child
    // counts as shown only while the icon is active too.
    Console.WriteLine($"[ads] {stage}: icon {(icon.activeSelf && iconImage.enabled ? shower.temp_addpackage : "hidden")}, child shown {child.activeInHierarchy}");
}

void ShowEnemy(string stage)
{
    Console.WriteLine($"[combat] {stage}: enemy {Vector3.Distance(enemy.transform.position, player.transform.position):0.00} from the player, facing {enemy.transform.eulerAngles.y:0}, dead {fight.isDead}, agent on {agent.enabled}");
}

GameObject Tagged(string name, string tag)
{
    GameObject obj = new GameObject(name);
    obj.tag = tag;
    return obj;
}

CapsuleCollider AttackZone(int index)
{
    GameObject obj = Tagged("AttackZone" + index, "Hit");
    obj.transform.parent = enemy.transform;
    obj.AddComponent<AttackGiver>().DamageToGiveval = 10;
    CapsuleCollider collider = obj.AddComponent<CapsuleCollider>();
    collider.enabled = false;
    return collider;
}

void Throw(GameObject target, int stones)
{
    for (int hit = 0; hit < stones; hit++)
    {
        target.SendMessage("OnTriggerEnter", stone);
    }
}

// Declared dynamic because healtthhh and healtthhh1 share the field names used here but no shown
// type, so the fields bind at run time.
void KillRobot(dynamic robot)
{
    // Hides the panel again, so each robot's success is seen on its own and not left over from the
    // statue or the robot before.
    successPanel.SetActive(false);
    GameObject target = robot.gameObject;
    robot.imggg = target.AddComponent<Image>();
    robot.anim = target.AddComponent<Animator>();
    robot.victoryrobot = target;
    Throw(target, 21);
    // The Animator's state stays Idle until Play is called, so Die shows only if the robot's
    // script played that state.
    Console.WriteLine($"[robot] {target.name} after 21 stones: dying {robot.anim.GetCurrentAnimatorStateInfo(0).IsTag("Die")}");
    // 2.1 s rounds to 134 frames.
    Host.Run(2.1f);
    // !target uses Object's bool conversion, which turns false once Destroy has run on the object.
    Console.WriteLine($"[robot] 2 s later: {target.name} destroyed {!target}, success {successPanel.activeSelf}");
}
