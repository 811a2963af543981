/*
 * xUnit tests that run the game scripts on the stubbed engine. Each test builds objects with
 * Thing, sets private serialized fields through Engine.SetField, holds the mouse with Hold,
 * advances time with Frames, and asserts on velocity, colour, rotation or the loaded scene.
 * Engine, input and scene state are static, so the constructor resets them and the assembly
 * attribute stops tests from running in parallel. Enter fakes a hit by placing one object on
 * another for one short frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Each test begins from an empty scene, the mouse at the screen's centre and no button held.
    public GameTests()
    {
        // LoadScene clears every object, invoke, started script and touching pair left by the last
        // test, so the camera has to be made again; at the origin it maps the mouse at (400, 300)
        // to world (0, 0).
        SceneManager.LoadScene("Test");
        Input.mousePosition = new Vector3(400, 300, 0);
        Input.mouseButtons[0] = false;
        new GameObject { tag = "MainCamera" }.AddComponent<Camera>();
    }

    /// <summary>
    /// Hold(500, 300) maps to world (1.67, 0), right of the player, so the push is along −x, and
    /// with mass 1 the velocity equals the impulse. At 0.1 s frames and 0.35 s spacing, the test
    /// expects one impulse of 3 in frames one to four and a second by frame five.
    /// </summary>
    [Fact]
    public void RecoilPushesAwayFromTheCursorOncePerTimeBetweenFiring()
    {
        var player = Thing("Player", 0, 0).AddComponent<Rigidbody2D>();
        var script = Engine.SetField(player.gameObject.AddComponent<Player>(), "impulseForce", 3f);
        Engine.SetField(script, "timeBetweenFiring", 0.35f);
        Hold(500, 300);
        Frames(4);
        Assert.Equal(new Vector2(-3, 0), player.velocity);
        Frames(1);
        Assert.Equal(new Vector2(-6, 0), player.velocity);
    }

    [Fact]
    public void PlayerFlashesRedOnEachEnemyHitAndLosesAtZero()
    {
        var player = Thing("Player", 0, 0);
        player.AddComponent<Player>();
        var enemy = Thing("Enemy", 5, 0);
        var material = player.GetComponent<Renderer>().material;
        // A frame sends triggers before Start, so this first frame lets Start run before the first
        // hit arrives.
        Frames(1);
        foreach (var flash in new[] { new Color(1, 0.75f, 0.75f), new Color(1, 0.25f, 0.25f) })
        {
            Enter(enemy, player);
            Assert.Equal(flash, material.color);
            // A one-second frame lets the colour return to white and drops the parked pair from
            // touching, so the next Enter counts as a new hit.
            Frames(1, 1);
            Assert.Equal(Color.white, material.color);
        }
        Enter(enemy, player);
        Assert.Equal("GameOver", SceneManager.loadedScene);
    }

    /// <summary>
    /// Hold(400, 400) maps to world (0, 1.67), straight above, so the gun should face 90° and the
    /// bullet move at (0, 4). The prefab's renderer is off, so an enabled renderer shows that the
    /// copy was switched on.
    /// </summary>
    [Fact]
    public void GunAimsAndFiresAVisibleBulletOncePerTimeBetweenFiring()
    {
        var gun = Shooter<GunScript>();
        Hold(400, 400);
        Frames(1);
        AssertFacing(90, gun.transform);
        var bullet = gun.newBullet;
        Assert.Equal(new Vector2(0, 4), bullet.GetComponent<Rigidbody2D>().velocity);
        Assert.True(bullet.GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(bullet.GetComponent<BulletScript>());
        Frames(3);
        Assert.Same(bullet, gun.newBullet);
        Frames(1);
        Assert.NotSame(bullet, gun.newBullet);
    }

    [Fact]
    public void NeitherPlayerNorGunActsWithoutTheButton()
    {
        var player = Thing("Player", 0, 0).AddComponent<Rigidbody2D>();
        player.gameObject.AddComponent<Player>();
        var gun = Shooter<GunScript>();
        Frames(3);
        Assert.Equal(new Vector2(0, 0), player.velocity);
        Assert.Null(gun.newBullet);
    }

    [Fact]
    public void PlayersBulletEndsOnAnyHitButThePlayer() => BulletEndsOnAnyHitBut<BulletScript>("Player");

    [Fact]
    public void TurretsBulletEndsOnAnyHitButAnEnemy() => BulletEndsOnAnyHitBut<EnemyBulletScript>("Enemy");

    /// <summary>
    /// Only the green channel is checked, to five places; after the third hit the enemy must be
    /// gone from the list that Find searches.
    /// </summary>
    [Fact]
    public void EnemyFlashesDarkerGreyOnEachHitAndIsDestroyedAtZero()
    {
        var enemy = Thing("Enemy", 0, 0);
        enemy.AddComponent<EnemyScript>();
        var shot = Thing("Player", 5, 0);
        var material = enemy.GetComponent<Renderer>().material;
        Frames(1);
        foreach (var grey in new[] { 0.5f, 0.35f })
        {
            Enter(shot, enemy);
            Assert.Equal(grey, material.color.g, 5);
            Frames(1, 1);
            Assert.Equal(Color.white, material.color);
        }
        Enter(shot, enemy);
        Assert.Null(GameObject.Find("Enemy"));
    }

    /// <summary>
    /// With the player straight above, the turret is expected at 0°, where the gun used 90°; shots
    /// alternate from x −0.1 to x +0.1, 0.35 s apart.
    /// </summary>
    [Fact]
    public void TurretFiresAtThePlayerFromAlternatingBarrels()
    {
        Thing("Player", 0, 4);
        var turret = Shooter<EnemyGunScript>();
        Frames(1);
        AssertFacing(0, turret.transform);
        var first = turret.newBullet;
        Assert.Equal(-0.1f, first.transform.position.x, 5);
        Assert.Equal(new Vector2(0, 4), first.GetComponent<Rigidbody2D>().velocity);
        Assert.NotNull(first.GetComponent<EnemyBulletScript>());
        Frames(3);
        Assert.Same(first, turret.newBullet);
        Frames(1);
        Assert.Equal(0.1f, turret.newBullet.transform.position.x, 5);
    }

    /// <summary>
    /// By the test's name, 6.5 is beyond range plus one, and 5.5 is inside it but beyond range: the
    /// turret stays at 0°, then turns to −90° without firing.
    /// </summary>
    [Fact]
    public void TurretTurnsOnlyWithinRangePlusOneAndFiresOnlyWithinRange()
    {
        var player = Thing("Player", 6.5f, 0);
        var turret = Shooter<EnemyGunScript>();
        Frames(1);
        AssertFacing(0, turret.transform);
        player.transform.position = new Vector3(5.5f, 0, 0);
        Frames(1);
        AssertFacing(-90, turret.transform);
        Assert.Null(turret.newBullet);
    }

    /// <summary>
    /// Bodies move before any script runs, so one 1-second frame takes the target from (2, 3) to
    /// (3, 3), where the camera is expected at z −10.
    /// </summary>
    [Fact]
    public void CameraStandsAtTheFollowedObjectAfterItMoves()
    {
        var target = Thing("Target", 2, 3).AddComponent<Rigidbody2D>();
        target.velocity = new Vector2(1, 0);
        var camera = new GameObject().AddComponent<CameraScript>();
        Engine.SetField(camera, "thingToFollow", target.gameObject);
        Frames(1, 1);
        Assert.Equal(new Vector3(3, 3, -10), camera.transform.position);
    }

    [Fact]
    public void TitleAndEndScreenButtonsLoadScenesAndQuit()
    {
        var screen = new GameObject().AddComponent<TitlescreenScript>();
        var quit = false;
        Application.quitting += () => quit = true;
        screen.StartGame();
        Assert.Equal("Game", SceneManager.loadedScene);
        screen.RestartGame();
        Assert.Equal("Titlescreen", SceneManager.loadedScene);
        screen.QuitGame();
        Assert.True(quit);
    }

    [Fact]
    public void OnlyThePlayerEnteringTheWinZoneWins()
    {
        var zone = Thing("Win zone", 0, 0);
        zone.AddComponent<WinScript>();
        Enter(Thing("Bullet", 5, 0), zone);
        Assert.Equal("Test", SceneManager.loadedScene);
        Enter(Thing("Player", 5, 0), zone);
        Assert.Equal("YouWin", SceneManager.loadedScene);
    }

    /// <summary>
    /// The bullet's collider starts off, as on a prefab. The engine skips disabled colliders, so
    /// the hits reach the bullet only if the script turned the collider on during the first frame.
    /// A hit from its own side must leave the bullet in place, and a hit from "Wall" must remove
    /// it.
    /// </summary>
    static void BulletEndsOnAnyHitBut<T>(string side) where T : Component, new()
    {
        var bullet = Thing("Bullet", 0, 0);
        bullet.GetComponent<Collider2D>().enabled = false;
        bullet.AddComponent<T>();
        Frames(1);
        Enter(Thing(side, 5, 0), bullet);
        Assert.NotNull(GameObject.Find("Bullet"));
        Enter(Thing("Wall", 5, 0), bullet);
        Assert.Null(GameObject.Find("Bullet"));
    }

    static T Shooter<T>() where T : Component, new()
    {
        var shooter = Engine.SetField(new GameObject().AddComponent<T>(), "impulseForce", 4f);
        Engine.SetField(shooter, "timeBetweenFiring", 0.35f);
        var prefab = Thing("Prefab", 50, 0);
        prefab.AddComponent<Rigidbody2D>();
        prefab.GetComponent<SpriteRenderer>().enabled = false;
        Engine.SetField(shooter, "bullet", prefab);
        return shooter;
    }

    static GameObject Thing(string name, float x, float y)
    {
        var thing = new GameObject(name) { tag = name };
        thing.transform.position = new Vector3(x, y, 0);
        thing.AddComponent<SpriteRenderer>();
        thing.AddComponent<BoxCollider2D>();
        return thing;
    }

    // Moves one object onto another for a frame.
    static void Enter(GameObject mover, GameObject target)
    {
        // The parked spot (50, 50) overlaps nothing, so the next frame drops the pair from
        // touching; two Enters of the same pair with no frame between would still find it touching
        // and send no trigger.
        mover.transform.position = target.transform.position;
        Frames(1, 0.01f);
        mover.transform.position = new Vector3(50, 50, 0);
    }

    static void Hold(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseButtons[0] = true;
    }

    static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
            Engine.RunFrame(deltaTime);
    }

    /// <summary>
    /// Only the quaternion's Z part is compared: for a turn about z it is sin(θ/2), about 0.7071 at
    /// 90° and −0.7071 at −90°.
    /// </summary>
    static void AssertFacing(float degrees, Transform transform) =>
        Assert.Equal(Quaternion.Euler(0, 0, degrees).value.Z, transform.rotation.value.Z, 4);
}
