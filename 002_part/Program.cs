/*
 * Registers three scene builders under folder-style paths and hands them to Host.Run, which builds
 * Menu first as entry 0. A scene name resolves either by its full path or by the part after the
 * last '/', so the door's "Menu" finds entry 0. Character puts the body, joint, Depositor and
 * playerController on one object. Level1's batteries carry the "Pil" tag that Depositor counts.
 */
using System;
using StandIn;
using static StandIn.Build;
using UnityEngine;
using UnityEngine.UI;

// Bölüm 2'nin başlangıcı: motorun işini görür, sahneleri koddan kurar ve yazılan girdiyle oynatır.
public static class Program
{
    const int Ground = 6, Box = 9;

    public static readonly (string, Action)[] Scenes =
    {
        ("separated_levels/Menu", Menu),
        ("separated_levels/Level1_Player_control", Level1),
        ("separated_levels/Level2_NPC_control", Level2),
    };

    public static void Main() => Host.Run(Scenes);

    static void Menu()
    {
        var menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
        new GameObject("Start").AddComponent<Button>().onClick.AddListener(menu.OyunaBasla);
        new GameObject("Quit").AddComponent<Button>().onClick.AddListener(menu.OyundanCik);
    }

    // Oyuncu ya da hayalet: gövde, kutu eklemi, pil sayacı, ayaklarda zemin kontrolü ve görsel kök.
    static playerController Character(string name, float x, float y, float height, bool isGhost)
    {
        // The caller gives y: 0.5 for a height-1 player puts its bottom on the ground's top at y
        // 0.
        var go = Make(name, x, y);
        Solid(go, 0.6f, height);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<FixedJoint2D>();
        go.AddComponent<Depositor>();
        var pc = go.AddComponent<playerController>();
        pc.isGhost = isGhost;
        pc.moveSpeed = 5f;
        pc.jumpForce = 12f;
        pc.groundLayer = 1 << Ground;
        pc.boxLayer = 1 << Box;
        // At -height/2 the check sits at the feet: -0.5 for the player, -0.15 for the ghost.
        pc.groundCheck = Make("GroundCheck", 0f, -height / 2f, go.transform).transform;
        pc.visualRoot = Make("Root", 0f, 0f, go.transform).transform;
        return pc;
    }

    // Zemin x -12..12; oyuncu 0'da, piller -3 ve 3'te, kapı 6'da.
    static void Level1()
    {
        Solid(Make("Ground", 0f, -0.5f), 24f, 1f, Ground);
        Character("Player", 0f, 0.5f, 1f, false);
        foreach (float x in new[] { -3f, 3f })
        {
            var pil = Make("Pil", x, 0.5f);
            pil.tag = "Pil";
            Solid(pil, 0.5f, 0.5f).isTrigger = true;
        }
        var door = Make("Door", 6f, 1f);
        Solid(door, 1f, 2f).isTrigger = true;
        door.AddComponent<AudioSource>();
        var levelFinish = door.AddComponent<LevelFinish>();
        levelFinish.sonrakiBolumAdi = "Menu";
        levelFinish.basariSesi = new AudioClip { name = "basari" };
        levelFinish.siyahEkranPaneli = new GameObject("BlackPanel").AddComponent<CanvasGroup>();
        // CanvasGroup starts at alpha 1, so the black panel is made transparent here.
        levelFinish.siyahEkranPaneli.alpha = 0f;
        new GameObject("Main Camera").AddComponent<Camera>();
    }

    // Hayalet (gövdesi 90 derece dönük) zemindeki kutunun üstünde durur; robot x 6'da.
    static void Level2()
    {
        Solid(Make("Ground", 0f, -0.5f), 24f, 1f, Ground);
        var box = Make("Box", 0f, 0.4f);
        Solid(box, 0.8f, 0.8f, Box);
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<BoxController>().visualRoot = Make("Root", 0f, 0f, box.transform).transform;
        // 0.95 less half of 0.3 gives 0.8, the top of the box (0.4 + 0.8 / 2), so the ghost starts
        // resting on it.
        Character("Ghost", 0f, 0.95f, 0.3f, true).GetComponent<Rigidbody2D>().rotation = 90f;
        Make("Robot", 6f, 0.5f).AddComponent<NPCBehavior>();
        var cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollow>();
    }
}
