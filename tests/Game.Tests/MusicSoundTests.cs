/*
 * Drives the MusicSound fade over engine time. Music builds a playing AudioSource at a given
 * volume and puts MusicSound on the same object. Each test starts a fade and advances the clock
 * with Run. A fade up is checked halfway through and at its end. A fade down must remove the
 * source, except on an object named "global", where the source is only paused.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MusicSoundTests : EngineTest
    {
        static AudioSource Music(string name, float volume)
        {
            var go = new GameObject(name);
            var source = go.AddComponent<AudioSource>();
            source.clip = new AudioClip();
            source.volume = volume;
            source.Play();
            go.AddComponent<MusicSound>();
            return source;
        }

        [Fact]
        public void MusicVolumeUp_RaisesTheVolumeToOneInAboutTwoSeconds()
        {
            var source = Music("music", 0f);
            source.GetComponent<MusicSound>().MusicVolumeUp();
            Run(1f);
            // One second into the two-second fade, the volume should be near half of full.
            Assert.InRange(source.volume, 0.45f, 0.55f);
            Run(1.1f);
            Assert.InRange(source.volume, 1f, 1.01f);
        }

        [Fact]
        public void MusicVolumeDown_FadesOutAndRemovesTheSource()
        {
            var source = Music("music", 1f);
            source.GetComponent<MusicSound>().MusicVolumeDown();
            Run(2.1f);
            Assert.Null(source.gameObject.GetComponent<AudioSource>());
        }

        [Fact]
        public void MusicVolumeDown_OnGlobalOnlyPausesTheSource()
        {
            var source = Music("global", 1f);
            source.GetComponent<MusicSound>().MusicVolumeDown();
            Run(2.1f);
            Assert.Same(source, source.gameObject.GetComponent<AudioSource>());
            Assert.False(source.isPlaying);
        }
    }
}
