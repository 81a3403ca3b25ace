// The start of the game on this machine. It plays the engine's part on the stand-in: it builds in
// code what the main menu and one level's scenes would hold, runs frames at 60 a second, and sends
// the input, contacts and triggers that the player and the physics would.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

const float frame = 1f / 60;

GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
{
    GameObject made = new GameObject(name) { tag = tag };
    made.transform.SetParent(parent ? parent.transform : null, false);
    return made;
}

// A prefab is kept inactive, so that only its copies take part in the game.
GameObject Prefab(string name)
{
    GameObject prefab = Make(name);
    prefab.SetActive(false);
    return prefab;
}

Text MakeText(string name) => Make(name).AddComponent<Text>();

// The main menu scene.
SceneManager.LoadScene("MainMenu");
MainMenuButtons menu = Make("Main Menu").AddComponent<MainMenuButtons>();
menu.RateusDialogue = Make("RateUsDialogue");
StandInEngine.RunFrame(frame);
menu.StartButtonPressed();
Console.WriteLine("Scene loaded: " + SceneManager.GetActiveScene().name);

// The level selection screen saves the choice and loads the level.
PlayerPrefs.SetInt("TotalLevels", 3);
PlayerPrefs.SetInt("UnlockedLevelsCount", 1);
PlayerPrefs.SetInt("SelectedLevel", 0);
SceneManager.LoadScene("GamePlay");

GameController gameController = Make("Game Controller").AddComponent<GameController>();
gameController.levelInfo = new[] { new LevelInfo { numberOfEnemies = 1 }, new LevelInfo { numberOfEnemies = 2 }, new LevelInfo { numberOfEnemies = 3 } };

SoundManager sounds = Make("Sound Manager").AddComponent<SoundManager>();
sounds.bulletAudioClip = AudioClip.Create("Bullet", 4410, 1, 44100, false);
sounds.carDestructionAudioClip = AudioClip.Create("Car Destruction", 88200, 1, 44100, false);
sounds.policeRadioAudioClip = AudioClip.Create("Police Radio", 441000, 1, 44100, false);
Make("Siren Lights", "SirenLights").AddComponent<Animator>();

BulletCollisionManagement bulletHits = Make("Bullet Collision Management").AddComponent<BulletCollisionManagement>();
bulletHits.collisionParticlesPrefab = Prefab("Collision Particles");
bulletHits.destructionParticlesPrefab = Prefab("Destruction Particles");
bulletHits.totalEnemiesText = MakeText("Total Enemies");
bulletHits.enemiesKilledText = MakeText("Enemies Killed");

PlayerHitCollisionManagement playerHits = Make("Player Hit Collision Management").AddComponent<PlayerHitCollisionManagement>();
playerHits.collisionParticlesPrefab = bulletHits.collisionParticlesPrefab;
playerHits.destructionParticlesPrefab = bulletHits.destructionParticlesPrefab;
playerHits.totalEnemiesText = MakeText("Total Enemies (hits)");
playerHits.enemiesKilledText = MakeText("Enemies Killed (hits)");
playerHits.leftPunchButton = Make("Punch Button").AddComponent<Button>();
playerHits.rightKickButton = Make("Kick Button").AddComponent<Button>();

Make("Game Play Handler").AddComponent<HR_GamePlayHandler>();
Make("Game Over Panel").AddComponent<HR_GameOverPanel>();
Make("Chase Camera").AddComponent<HR_CarCamera>();
GameObject nosButton = Make("Nos Gas Button");
nosButton.AddComponent<Button>();
Make("Nitro Gauge", parent: nosButton).AddComponent<Image>();

BulletsPooling pooling = Make("Bullets Pooling").AddComponent<BulletsPooling>();
pooling.bulletPrefab = Prefab("Bullet");
pooling.bulletPrefab.AddComponent<BulletDestroyScript>();
pooling.bulletShellParticlesPrefab = Prefab("Bullet Shells");
pooling.bulletParent = Make("Bullets").transform;

// The player's bike, with its two gun mounts, the rider and the punch and kick colliders.
GameObject bike = Make("Player Bike", "Player");
bike.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
bike.AddComponent<HR_PlayerHandler>();
bike.AddComponent<RMCRealisticMotorcycleController>();
bike.AddComponent<HR_ModApplier>();
bike.AddComponent<RMCNosController>().NOSparticles = Make("NOS Particles", parent: bike);
Make("Left Gun", "BulletSpawnPoint", bike).transform.localPosition = new Vector3(-0.5f, 1, 1);
Make("Right Gun", "BulletSpawnPoint", bike).transform.localPosition = new Vector3(0.5f, 1, 1);
Make("Bike Rider", "BikeRider", bike).AddComponent<Animator>();
PlayerHitColliders leftCollider = Make("Left Hit Collider", parent: bike).AddComponent<PlayerHitColliders>();
leftCollider.colliderPosition = COLLIDER_POSITION.LEFT;
Make("Right Hit Collider", parent: bike).AddComponent<PlayerHitColliders>().colliderPosition = COLLIDER_POSITION.RIGHT;

// The opponent car, and the helicopter that follows it.
GameObject opponent = Make("Opponent Car", "OpponentCar");
opponent.transform.position = new Vector3(0, 0, 40);
opponent.AddComponent<Rigidbody>();
Collider opponentCollider = opponent.AddComponent<Collider>();
OpponentCar opponentCar = opponent.AddComponent<OpponentCar>();
opponentCar.carDestoyedVersion = Prefab("Opponent Car Wreck");
GameObject helicopter = Make("Helicopter");
helicopter.transform.position = new Vector3(0, 30, -60);
helicopter.AddComponent<HeliCopterFollow>().setOpponentCar(opponent);

// The player holds the fire button; at 7 s the rider punches the car beside him.
pooling.gameObject.SendMessage("fireButtonPressed");
for (int i = 0; i < 60 * 60 && Time.timeScale == 1; i++)
{
    // A bullet fired in one frame reaches the car in the next.
    BulletDestroyScript[] flying = UnityEngine.Object.FindObjectsOfType<BulletDestroyScript>();
    StandInEngine.RunFrame(frame);
    foreach (BulletDestroyScript bullet in flying)
    {
        if (bullet.gameObject.activeInHierarchy && opponent.activeInHierarchy)
        {
            bullet.gameObject.SendMessage("OnCollisionEnter", new Collision(opponent, opponent.transform.position));
        }
    }
    if (i == 60 * 7)
    {
        playerHits.leftPunchButton.onClick.Invoke();
    }
    if (i > 60 * 7 && opponent.activeInHierarchy)
    {
        leftCollider.gameObject.SendMessage("OnTriggerStay", opponentCollider);
    }
}

Console.WriteLine("Enemies killed: " + playerHits.enemiesKilledText.text + playerHits.totalEnemiesText.text);
Console.WriteLine("Opponent power: " + opponentCar.power + ", destroyed: " + opponentCar.isDestroyed);
Console.WriteLine("Helicopter at " + helicopter.transform.position + ", opponent car at " + opponent.transform.position);
Console.WriteLine("Time scale: " + Time.timeScale);
Console.WriteLine("Unlocked levels: " + PlayerPrefs.GetInt("UnlockedLevelsCount"));
