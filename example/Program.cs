// The start: does Unity's part for the scripts of src/. It builds the objects that the scenes would hold,
// holds the mouse button on a point of the screen, runs frames and prints what the scripts do.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

Application.quitting += () => Console.WriteLine("the game quit");
Screen("Titlescreen").StartGame();
Play(new Vector3(500, 300, 0));
Screen("GameOver").RestartGame();
Console.WriteLine($"scene {SceneManager.loadedScene}");
Screen("Titlescreen").StartGame();
Play(new Vector3(400, 200, 0));
Screen("YouWin").QuitGame();

// The buttons of the title and end screens call these scripts.
static TitlescreenScript Screen(string name) => new GameObject(name).AddComponent<TitlescreenScript>();

// The scene Game, played with the button held on one point until another scene is loaded.
static void Play(Vector3 mouse)
{
    Console.WriteLine($"scene {SceneManager.loadedScene}, the mouse held at {mouse.x}, {mouse.y}");
    var player = Thing("Player", 0, 0);
    player.AddComponent<Rigidbody2D>();
    var playerScript = Engine.SetField(player.AddComponent<Player>(), "timeBetweenFiring", 0.5f);
    Engine.SetField(playerScript, "impulseForce", 0.5f);
    var camera = new GameObject("Main Camera") { tag = "MainCamera" };
    camera.AddComponent<Camera>();
    Engine.SetField(camera.AddComponent<CameraScript>(), "thingToFollow", player);
    var gun = Engine.SetField(new GameObject("Gun").AddComponent<GunScript>(), "timeBetweenFiring", 0.5f);
    Engine.SetField(gun, "impulseForce", 10f);
    gun.transform.parent = player.transform;
    gun.bullet = Bullet("Player");
    var enemy = Thing("Enemy", 3, 0);
    enemy.AddComponent<EnemyScript>();
    var turret = Engine.SetField(new GameObject("Turret") { tag = "Enemy" }.AddComponent<EnemyGunScript>(), "timeBetweenFiring", 0.3f);
    Engine.SetField(turret, "impulseForce", 8f);
    turret.transform.position = new Vector3(-9, 0, 0);
    turret.bullet = Bullet("Enemy");
    Thing("Win zone", 0, 6).AddComponent<WinScript>();

    Input.mousePosition = mouse;
    Input.mouseButtons[0] = true;
    var seen = new Dictionary<string, object>();
    for (int frame = 0; frame < 3000; frame++)
    {
        Engine.RunFrame(0.02f);
        if (SceneManager.loadedScene != "Game")
            break;
        if (frame % 50 == 0)
            Console.WriteLine($"player at {At(player)}, camera at {At(camera)}");
        Watch("gun fired from", gun.newBullet, At(gun.newBullet));
        Watch("turret fired from", turret.newBullet, At(turret.newBullet));
        Watch("player health", Field(playerScript, "health"));
        Watch("player colour", player.GetComponent<Renderer>().material.color);
        Watch("enemy health", Field(enemy.GetComponent<EnemyScript>(), "health"));
        Watch("enemy colour", enemy.GetComponent<Renderer>().material.color);
        Watch("enemy", GameObject.Find("Enemy") == null ? "destroyed" : "live");
    }
    Console.WriteLine($"scene {SceneManager.loadedScene}");

    void Watch(string what, object value, object shown = null)
    {
        if (!Equals(seen.GetValueOrDefault(what), value))
            Console.WriteLine($"{what} {shown ?? value}");
        seen[what] = value;
    }
}

static GameObject Thing(string name, float x, float y)
{
    var thing = new GameObject(name) { tag = name };
    thing.transform.position = new Vector3(x, y, 0);
    thing.AddComponent<SpriteRenderer>();
    thing.AddComponent<BoxCollider2D>();
    return thing;
}

// A bullet prefab: it lies in the scene with its renderer and collider off until a gun copies it.
static GameObject Bullet(string tag)
{
    var bullet = new GameObject("Bullet") { tag = tag };
    bullet.AddComponent<Rigidbody2D>();
    bullet.AddComponent<SpriteRenderer>().enabled = false;
    bullet.AddComponent<BoxCollider2D>().enabled = false;
    return bullet;
}

static object Field(object script, string field) =>
    script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);

static string At(GameObject thing) => thing?.transform.position is Vector3 p ? $"({p.x:0.##}, {p.y:0.##}, {p.z:0.##})" : null;
