/*
 * Registers three scene builders and hands them to Host.Run, which builds Menu first as entry 0.
 * Each builder only creates objects, colliders and components and fills in their public fields.
 * Ground, Stop, Npc and Box are used both as an object's layer and, shifted to a single bit, as
 * the masks given to scripts. An object and a mask meant to find it therefore need the same
 * constant.
 */
using System;
using StandIn;
using static StandIn.Build;
using UnityEngine;
using UnityEngine.UI;

// Bölüm 1'in başlangıcı: motorun işini görür, sahneleri koddan kurar ve yazılan girdiyle oynatır.
public static class Program
{
    const int Ground = 6, Stop = 7, Npc = 8, Box = 9;

    /// <summary>
    /// Order sets the build index, and LoadScene("Level2") from Level1's finish finds the third
    /// entry by its path.
    /// </summary>
    public static readonly (string, Action)[] Scenes = { ("Menu", Menu), ("Level1", Level1), ("Level2", Level2) };

    public static void Main() => Host.Run(Scenes);

    static void Menu()
    {
        var menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
        new GameObject("Start").AddComponent<Button>().onClick.AddListener(menu.OyunaBasla);
        new GameObject("Exit").AddComponent<Button>().onClick.AddListener(menu.OyundanCik);
    }

    // Hayalet ya da robot: gövde, ayaklarda zemin kontrolü, Animator taşıyan görsel kök.
    static playerController Character(string name, float x, float width, float height)
    {
        // Centred at half its height so its bottom sits at y 0, the ground's top; a robot's height
        // of 1.4 gives a centre of 0.7.
        var go = Make(name, x, height / 2f);
        Solid(go, width, height);
        go.AddComponent<Rigidbody2D>().gravityScale = 3f;
        var pc = go.AddComponent<playerController>();
        pc.groundCheck = Make("GroundCheck", 0f, -height / 2f, go.transform).transform;
        pc.visualRoot = Make("Root", 0f, 0f, go.transform).transform;
        pc.visualRoot.gameObject.AddComponent<Animator>();
        pc.groundLayer = 1 << Ground;
        return pc;
    }

    static void Robot(string name, float x, playerController.MaskType mask)
    {
        var pc = Character(name, x, 0.8f, 1.4f);
        pc.gameObject.layer = Npc;
        // Turned off before the scene load wakes things, so the load's Enable skips it: no
        // OnEnable, Start or updates until it is turned on.
        pc.enabled = false;
        pc.currentMask = mask;
        pc.boxLayer = 1 << Box;
        var npc = pc.gameObject.AddComponent<NPCBehavior>();
        npc.visualRoot = pc.visualRoot;
        npc.groundLayer = 1 << Ground;
        npc.stopLayers = 1 << Stop;
    }

    static void MainCamera()
    {
        var cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>().orthographic = true;
        cam.AddComponent<CameraFollow>();
    }

    // Zemin x -20..6 (sağ uçta boşluk), duvar x -10..-9; duvarın solunda kutu ve bitiş, sağında hayalet ve robotlar.
    static void Level1()
    {
        Solid(Make("Ground", -7f, -0.5f), 26f, 1f, Ground);
        Solid(Make("Wall", -9.5f, 0.75f), 1f, 1.5f, Stop);
        var box = Make("Box", -15.5f, 0.4f);
        Solid(box, 0.8f, 0.8f, Box);
        box.AddComponent<Rigidbody2D>().gravityScale = 3f;

        var ghost = Character("Ghost", -7f, 0.6f, 1f);
        ghost.isGhost = true;
        ghost.gameObject.tag = "Player";
        ghost.npcLayer = 1 << Npc;
        Robot("Robot1", -3f, playerController.MaskType.Mutlu);
        Robot("Robot2", 2f, playerController.MaskType.Sinirli);

        // Height 4 centred at y 2 covers y 0..4 over x -19..-18.
        var finish = Make("Finish", -18.5f, 2f);
        Solid(finish, 1f, 4f).isTrigger = true;
        finish.AddComponent<SpriteRenderer>();
        var levelFinish = finish.AddComponent<LevelFinish>();
        levelFinish.sonrakiBolumAdi = "Level2";
        levelFinish.basariSesi = new AudioClip { name = "basari" };
        levelFinish.siyahEkranPaneli = new GameObject("BlackPanel").AddComponent<CanvasGroup>();
        MainCamera();
    }

    static void Level2()
    {
        Solid(Make("Ground", 0f, -0.5f), 20f, 1f, Ground);
        MainCamera();
    }
}
