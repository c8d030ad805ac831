// The host's part, which Unity's scene files would do: builds the title and the keyboard battle the
// way the scripts look them up, plays scripted input, and prints what happens once a second.
using System;
using System.Collections.Generic;
using System.Linq;
using CriWare.Assets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static readonly CriAtomAcbAsset Sheet = new CriAtomAcbAsset("GameSE");
    static GameObject player, boss, chest, optionsButton;
    static readonly Dictionary<string, GameObject> points = new Dictionary<string, GameObject>();
    static System_SceneManager title;
    static readonly Dictionary<string, Text> texts = new Dictionary<string, Text>();

    static int Main()
    {
        Engine.Reset();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine($"-- scene {scene.name}");
            if (scene.name == "Title") BuildTitle(); else if (scene.name == "Main") BuildBattle();
        };
        SceneManager.LoadScene("Title");
        Engine.Step();

        // the title: move the selection once, then click Start
        Engine.Run(0.5f);
        EventSystem.current.SetSelectedGameObject(optionsButton);
        Engine.Run(0.5f);
        EventSystem.current.SetSelectedGameObject(title.firstButton.gameObject);
        Engine.Step();
        title.OnStartButtonPressed();
        while (SceneManager.GetActiveScene().name != "Main") Engine.Step();

        // the battle: Enter starts it, the shot is held while the fighter is aimed at the elbows
        float start = Time.time;
        int logged = 0, second = 0;
        var attacks = new List<string>();
        var flags = new Dictionary<string, bool>();
        Input.SetKey(KeyCode.Return, true);
        Engine.Step();
        Input.SetKey(KeyCode.Return, false);
        Input.SetKey(KeyCode.JoystickButton7, true);
        while (Time.time - start < 60f && !texts["clear"].enabled && !texts["death"].enabled)
        {
            Engine.Step();
            var anim = chest.GetComponent<Animator>();
            foreach (string a in new[] { "is_Slam", "is_Punch", "is_Sweep", "is_Throw", "is_Beam" })
            {
                bool on = anim.GetBool(a);
                if (on && !(flags.TryGetValue(a, out bool was) && was)) attacks.Add(a.Substring(3));
                flags[a] = on;
            }
            if (Time.time - start >= second + 1)
            {
                second++;
                var cues = Engine.Log.Skip(logged).Where(l => l.StartsWith("CRI start")).Select(l => l.Split(' ')[4]).ToList();
                logged = Engine.Log.Count;
                Console.WriteLine($"t={Time.time - start,5:F1}s player {player.transform.position} HP {player.GetComponent<Control_PlayerHit>().currenHP}" +
                    $" | weak points [{string.Join(", ", points.Where(p => p.Value.activeSelf).Select(p => $"{p.Key} {p.Value.GetComponent<Weak_Attack_Count>().count}/10"))}] | boss HP {boss.GetComponent<BossHp>().currentHP}" +
                    $" stun {anim.GetBool("is_Stun")} step1 {boss.GetComponent<Weak>().step1} step2 {boss.GetComponent<Weak>().step2}" +
                    $" | attacks [{string.Join(", ", attacks)}] | cues [{string.Join(" ", cues)}]");
                attacks.Clear();
            }
        }
        Console.WriteLine($"Outcome after {Time.time - start:F1}s: " + (texts["clear"].enabled ? "boss cleared" : texts["death"].enabled ? "player down" : "time up") +
            $", boss HP {boss.GetComponent<BossHp>().currentHP}, step1 {boss.GetComponent<Weak>().step1}, step2 {boss.GetComponent<Weak>().step2}, script errors: {Engine.Errors.Count}");
        return Engine.Errors.Count == 0 ? 0 : 1;
    }

    static CriAtomCueReference Cue(int id) => new CriAtomCueReference(Sheet, id);

    static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    static void BuildTitle()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        var panel = Child(canvas, "FadePanel", Vector3.zero, typeof(RectTransform), typeof(Image));
        var startButton = Child(canvas, "Start", new Vector3(0, 0, 0), typeof(RectTransform), typeof(Button));
        optionsButton = Child(canvas, "Options", new Vector3(0, -60, 0), typeof(RectTransform), typeof(Button));
        Child(canvas, "Exit", new Vector3(0, -120, 0), typeof(RectTransform), typeof(Button));
        var option = Child(canvas, "OptionPanel", new Vector3(1000, 0, 0), typeof(RectTransform));
        new GameObject("EventSystem", typeof(EventSystem));
        title = new GameObject("SceneManager").AddComponent<System_SceneManager>();
        title.bo = panel.GetComponent<Image>();
        title.firstButton = startButton.GetComponent<Button>();
        title.option = (RectTransform)option.transform;
        Engine.Set(title, "startCueReference", Cue(1));
        Engine.Set(title, "cursorCueRecference", Cue(2));
        Engine.Set(title, "cueReference", Cue(3));
    }

    static void BuildBattle()
    {
        // the fighter, 60 units in front of the elbows and aimed at them
        player = new GameObject("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 100, 0);
        var body = player.AddComponent<Rigidbody>();
        body.useGravity = false;
        var hitbox = Child(player, "Child", Vector3.zero, typeof(BoxCollider));
        hitbox.tag = "Player";
        var muzzle = Child(player, "FiringPoint", new Vector3(0, 0, 2));
        var move = player.AddComponent<Control_PlayerMove>();
        move.forwardSpeed = 5f; // a slow approach, so that the 2-second bullets reach the elbows
        var bullet = Engine.Prefab(new GameObject("Bullet", typeof(Rigidbody), typeof(BoxCollider)));
        bullet.tag = "Bullet";
        bullet.GetComponent<Rigidbody>().useGravity = false;
        bullet.GetComponent<BoxCollider>().isTrigger = true;
        Engine.Set(player.AddComponent<Control_PlayerShot>(), "firingPoint", muzzle);
        Engine.Set(player.GetComponent<Control_PlayerShot>(), "bullet", bullet);

        // the boss, facing the fighter
        boss = new GameObject("Boss");
        boss.transform.position = new Vector3(0, 0, 150);
        boss.transform.rotation = Quaternion.Euler(0, 180, 0);
        chest = Child(boss, "Chest", new Vector3(0, 100, 0), typeof(Animator));
        chest.GetComponent<Animator>().Play("Boss_Idle");
        var hand = Child(chest, "Left_Hand", new Vector3(-20, 0, 0));
        // on the fighter's line, each pair where the slow fighter's bullets reach it once that stage shows it
        var place = new Dictionary<string, float> { ["Elbow_L"] = 64, ["Elbow_R"] = 68, ["Knee_L"] = 130, ["Knee_R"] = 134, ["Shoulder_L"] = 228, ["Shoulder_R"] = 232 };
        foreach (string name in place.Keys)
        {
            var point = new GameObject(name, typeof(MeshRenderer), typeof(BoxCollider));
            point.tag = "weak";
            point.transform.position = new Vector3(0, 100, place[name]);
            point.transform.localScale = new Vector3(4, 4, 1);
            point.GetComponent<BoxCollider>().isTrigger = true;
            Engine.Set(point.AddComponent<Weak_Attack_Count>(), "hitCueReference", Cue(10));
            point.SetActive(name.StartsWith("Elbow"));
            points[name] = point;
        }
        var core = new GameObject("Body");
        core.tag = "Enemy";
        core.transform.position = new Vector3(0, 100, 245);
        core.transform.localScale = new Vector3(10, 10, 10);
        core.AddComponent<BossHit>();

        var beam = new GameObject("Beam");
        beam.SetActive(false);
        var eye = Child(chest, "Eye", new Vector3(0, 10, -5));
        var beamL = Child(eye, "L_Beam", new Vector3(-1, 0, 0));
        var beamR = Child(eye, "R_Beam", new Vector3(1, 0, 0));
        var beamScript = beam.AddComponent<Boss_Beam>();
        Engine.Set(beamScript, "L_Beam", beamL);
        Engine.Set(beamScript, "R_Beam", beamR);
        Engine.Set(beamScript, "Player", player);
        Engine.Set(beamScript, "Eye", eye);
        beamScript.StrechSpeed = 2f;

        var stone = Child(chest, "Stone", new Vector3(-20, 0, 0), typeof(BoxCollider));
        stone.tag = "AttackArea";
        stone.transform.localScale = new Vector3(3, 3, 3);
        stone.GetComponent<BoxCollider>().isTrigger = true;
        stone.SetActive(false);
        Engine.Set(stone.AddComponent<Throw2>(), "target", player);
        stone.GetComponent<Throw2>().enabled = false;

        var particle = new GameObject("Explosion", typeof(ParticleSystem));

        var hp = new GameObject("BossHP", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        var bossHp = boss.AddComponent<BossHp>();
        bossHp.maxHP = 3000;
        Engine.Set(bossHp, "BossHP", hp);
        foreach (var p in points)
        {
            Engine.Set(bossHp, p.Key, p.Value);
        }
        var weak = boss.AddComponent<Weak>();
        foreach (var p in points) Engine.Set(weak, p.Key, p.Value);
        var look = boss.AddComponent<Boss_Look>();
        Engine.Set(look, "target", player);
        Engine.Set(look, "chest", chest);
        Engine.Set(look, "beam", beam);
        look.Stop_Look_Distance = 30;
        look.LookDuration = 2;

        var attack = chest.AddComponent<Boss_Attack>();
        Engine.Set(attack, "Left_Hand", hand);
        Engine.Set(attack, "Right_Hand", hand);
        Engine.Set(attack, "Stone", stone);
        Engine.Set(attack, "beam", beam);
        attack.particle = particle.GetComponent<ParticleSystem>();
        attack.Slam_Distance = 20;
        attack.CloseAttack_Distance = 60;
        attack.Punch_Height = 50;
        attack.Max_Throw_Distance = 300;

        var playerHp = new GameObject("PlayerHP", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        playerHp.maxValue = 100;
        var hit = player.AddComponent<Control_PlayerHit>();
        Engine.Set(hit, "Player", player);
        Engine.Set(hit, "Child", hitbox);
        Engine.Set(hit, "Boss", boss);
        Engine.Set(hit, "HP", playerHp);

        var manager = new GameObject("GameManager").AddComponent<System_GameManger>();
        Engine.Set(manager, "player", player);
        Engine.Set(manager, "hit", hit);
        Engine.Set(manager, "bosshp", bossHp);
        foreach (string text in new[] { "start", "clear", "death" })
            Engine.Set(manager, text, texts[text] = new GameObject(text, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
        Engine.Set(manager, "bgmCue", Cue(20));

        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.AddComponent<FollowCamera>().target = player.transform;
    }
}
