/*
 * Builds guns, bullets and the bullet-hit manager in code and drives them frame by frame. A held
 * fire button must spawn volleys from each spawn point at the pool's rate. Bullets must report a
 * car contact with their damage and go back to the pool. The hit manager must count kills, show
 * wrecks, end the level only for opponents, and move opponents between lanes. Every timing in the
 * asserts is a whole number of 1/60 s frames advanced through Run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GunTests : SceneTest
{
    /// <summary>
    /// The asserts rely on this finding only active bullets: at 0.9 s the pool parent already holds
    /// four bullets, yet none is found.
    /// </summary>
    static BulletDestroyScript[] Bullets() => Object.FindObjectsOfType<BulletDestroyScript>();

    [Fact]
    public void HeldFireButtonFiresAVolleyFromEveryMountEachIntervalUntilReleased()
    {
        Make("Sound Manager").AddComponent<SoundManager>();
        GameObject player = Make("Player Bike", "Player");
        player.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Make("Left Gun", "BulletSpawnPoint", player).transform.localPosition = new Vector3(-1, 1, 0);
        Make("Right Gun", "BulletSpawnPoint", player).transform.localPosition = new Vector3(1, 1, 0);
        BulletsPooling pooling = Make("Bullets Pooling").AddComponent<BulletsPooling>();
        pooling.bulletPrefab = Prefab("Bullet");
        // A life of 1.5 s keeps the first volley, fired near 1.0 s, alive at 2.1 s, so four
        // bullets are counted then. Two seconds after release every bullet has outlived it.
        pooling.bulletPrefab.AddComponent<BulletDestroyScript>().destroyTime = 1.5f;
        pooling.bulletShellParticlesPrefab = Prefab("Shells");
        pooling.bulletParent = Make("Bullets").transform;
        // Two spawn points with a pool size of 2 are expected to fill the parent with 4 bullets. A
        // spawn rate of 1 gives one volley a second: none by 0.9 s, two by 1.1 s, still two at 1.9
        // s, four at 2.1 s.
        pooling.bulletPoolSize = 2;
        pooling.spawnRate = 1;

        pooling.gameObject.SendMessage("fireButtonPressed");
        Run(0.9f);
        Assert.Equal(4, pooling.bulletParent.childCount);
        Assert.Empty(Bullets());
        Run(0.2f);
        // Each bullet starts at the x offset of its spawn point, -1 or 1, in the order the search
        // returns them.
        Assert.Equal(new[] { -1f, 1f }, Bullets().Select(b => b.transform.position.x));
        Assert.All(Bullets(), b => Assert.Equal(new Vector3(0, 0, 50), b.GetComponent<Rigidbody>().velocity));
        Run(0.8f);
        Assert.Equal(2, Bullets().Length);
        Run(0.2f);
        Assert.Equal(4, Bullets().Length);

        pooling.gameObject.SendMessage("fireButtonReleased");
        Run(2);
        Assert.Empty(Bullets());
    }

    [Fact]
    public void BulletReportsACarContactOnceWithItsDamageAndGoesBackToThePool()
    {
        Level(1);
        // Power 10 falling to 8 after two contacts from the same bullet means only one report
        // counted, taking 2 with this factor. The traffic car's fall to 8 fits the same figure.
        BulletsPooling.Instance.bulletDamageFactor = 2;
        OpponentCar opponent = Opponent(10);
        HR_TrafficCar traffic = Make("Traffic Car", "TrafficCars").AddComponent<HR_TrafficCar>();
        GameObject[] bullets = { Make("Bullet"), Make("Bullet"), Make("Bullet") };
        foreach (GameObject bullet in bullets)
        {
            bullet.AddComponent<BulletDestroyScript>();
        }
        // Half a second of frames lets the managers and bullets start up before any contact is
        // sent.
        Run(0.5f);

        bullets[0].SendMessage("OnCollisionEnter", new Collision(opponent.gameObject, Vector3.zero));
        bullets[0].SendMessage("OnCollisionEnter", new Collision(opponent.gameObject, Vector3.zero));
        bullets[1].SendMessage("OnCollisionEnter", new Collision(traffic.gameObject, Vector3.zero));
        // Contact with an untagged road object neither reports nor deactivates the bullet. It is
        // expected to go inactive through its own timer within the next 2.6 s.
        bullets[2].SendMessage("OnCollisionEnter", new Collision(Make("Road"), Vector3.zero));

        Assert.Equal(8, opponent.power);
        Assert.Equal(8, traffic.power);
        Assert.False(bullets[0].activeSelf);
        Assert.False(bullets[1].activeSelf);
        Assert.True(bullets[2].activeSelf);
        Run(2.6f);
        Assert.False(bullets[2].activeSelf);
    }

    [Fact]
    public void LethalShotCountsOneKillShowsTheWreckAndCompletesTheLevel()
    {
        Level(1);
        OpponentCar opponent = Opponent(10);
        Run(0.1f);

        // Four hits of 4 take power from 10 to -4, past zero twice, yet the kill text reads "1",
        // so a kill is counted once. Time stays at normal speed until 3.1 s later. By then the car
        // is hidden, its wreck stands at y angle 30, and time is slowed to 0.001 because the
        // one-kill level is complete.
        for (int i = 0; i < 4; i++)
        {
            bulletHits.collidedWithOpponentCar(Vector3.zero, opponent.gameObject, 4);
        }
        Assert.Equal("1", bulletHits.enemiesKilledText.text);
        Assert.Equal(-4, opponent.power);
        Assert.True(opponent.isDestroyed);
        Assert.Equal(1, Time.timeScale);

        Run(3.1f);
        Assert.False(opponent.gameObject.activeSelf);
        Assert.Equal(30, GameObject.Find("Wreck(Clone)").transform.eulerAngles.y, 3);
        Assert.Equal(0.001f, Time.timeScale);
    }

    [Fact]
    public void TrafficKillNeverCompletesTheLevel()
    {
        Level(1);
        HR_TrafficCar traffic = Make("Traffic Car", "TrafficCars").AddComponent<HR_TrafficCar>();
        traffic.carDestoyedVersion = Prefab("Wreck");
        Run(0.1f);

        // A single hit of 10 destroys the traffic car and shows its wreck, but time stays at 1:
        // traffic kills do not complete the level.
        bulletHits.collidedWithTrafficCar(Vector3.zero, traffic.gameObject, 10);
        Run(3.1f);

        Assert.True(traffic.isDestroyed);
        Assert.False(traffic.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Wreck(Clone)"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NonLethalShotMovesTheOpponentToTheNextLaneWhenAsked()
    {
        Level(1);
        OpponentCar opponent = Opponent(10);
        opponent.lanesXPositions = new[] { -4f, 4f };
        Run(0.1f);

        // With lane changes off, a hit leaves the opponent at x 0. With them on, each non-lethal
        // hit moves it to another lane entry: from 0 to 4, then from 4 to -4.
        bulletHits.collidedWithOpponentCar(Vector3.zero, opponent.gameObject);
        Assert.Equal(0, opponent.transform.position.x);
        bulletHits.isOpponentCarChangeLaneAfterHit = true;
        bulletHits.collidedWithOpponentCar(Vector3.zero, opponent.gameObject);
        Assert.Equal(4, opponent.transform.position.x);
        bulletHits.collidedWithOpponentCar(Vector3.zero, opponent.gameObject);
        Assert.Equal(-4, opponent.transform.position.x);
    }
}
