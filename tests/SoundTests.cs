/*
 * Checks audio. The sound manager builds one child source per clip and starts the police radio by
 * itself. It switches the bullet, destruction and siren sounds on and off together with the siren
 * lights' flag. The source helper groups new sources under one child, sets a 2D or 3D blend, and
 * plays or waits as asked. A source whose flags ask for it is removed after its clip ends, and the
 * helper adds high-pass filters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : SceneTest
{
    /// <summary>
    /// A mono clip at 44100 samples a second; 0.1 s gives 4410 samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    [Fact]
    public void SoundManagerPlaysAndStopsItsSoundsAndTheSirenLights()
    {
        SoundManager sounds = Make("Sound Manager").AddComponent<SoundManager>();
        sounds.bulletAudioClip = Clip("Bullet", 0.1f);
        sounds.carDestructionAudioClip = Clip("Destruction", 1);
        sounds.policeSirenAudioClip = Clip("Siren", 2);
        sounds.policeRadioAudioClip = Clip("Radio", 5);
        Animator lights = Make("Siren Lights", "SirenLights").AddComponent<Animator>();
        Run(0.1f);
        // Single requires exactly one child source per clip.
        AudioSource Source(AudioClip clip) => sounds.GetComponentsInChildren<AudioSource>().Single(s => s.clip == clip);
        Assert.True(Source(sounds.policeRadioAudioClip).isPlaying);

        AudioClip[] managed = { sounds.bulletAudioClip, sounds.carDestructionAudioClip, sounds.policeSirenAudioClip };
        // Runs on, then off, and checks that each managed source and the lights' flag follow.
        foreach (bool on in new[] { true, false })
        {
            sounds.manageBulletSound(on);
            sounds.manageDestructionSound(on);
            sounds.managePoliceSiren(on);
            Assert.All(managed, c => Assert.Equal(on, Source(c).isPlaying));
            Assert.Equal(on, lights.GetBool("lightOn"));
        }
        Assert.True(Source(sounds.policeSirenAudioClip).loop);
    }

    [Fact]
    public void NewAudioSourcesGroupUnderOneChildAsTwoDOrThreeDSounds()
    {
        GameObject bike = Make("Bike");
        bike.transform.position = new Vector3(1, 2, 3);
        // The two calls differ in distances, volume and three flags; the asserts tie the first to
        // a playing 2D source and the second to an idle 3D one.
        AudioSource engine = RCC_CreateAudioSource.NewAudioSource(bike, "Engine", 0, 0, 0.5f, Clip("Engine", 1), true, true, true);
        AudioSource horn = RCC_CreateAudioSource.NewAudioSource(bike, "Horn", 5, 50, 1, Clip("Horn", 1), false, false, false);

        Assert.Equal(0, engine.spatialBlend);
        Assert.Equal(1, horn.spatialBlend);
        Assert.True(engine.isPlaying);
        Assert.False(horn.isPlaying);
        // Both sources sit under one "All Audio Sources" child in creation order, and that group
        // sits at the bike's position.
        Transform group = bike.transform.FindChild("All Audio Sources");
        Assert.Equal(1, bike.transform.childCount);
        Assert.Equal(new[] { engine.transform, horn.transform }, new[] { group.GetChild(0), group.GetChild(1) });
        Assert.Equal(bike.transform.position, engine.transform.position);

        Run(1.1f);
        // The one-second engine clip has ended by 1.1 s and its source compares equal to null as
        // destroyed; the horn remains.
        Assert.True(engine == null);
        Assert.False(horn == null);

        RCC_CreateAudioSource.NewHighPassFilter(horn, 3000, 2);
        AudioHighPassFilter filter = horn.GetComponent<AudioHighPassFilter>();
        Assert.Equal(3000, filter.cutoffFrequency);
        Assert.Equal(2, filter.highpassResonanceQ);
        // A null source must pass without throwing.
        RCC_CreateAudioSource.NewHighPassFilter(null, 3000, 2);
    }
}
