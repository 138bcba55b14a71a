/*
 * Tests the Audios component on a new GameMgr object. Init gives it 16 AudioSource children:
 * channel 0 carries the music and channels 1 to 15 carry effects. PlayBgm and PlaySfx pick
 * channels and set their options. The remaining calls pause, resume, stop, fade, set volumes or
 * enable channels, and each test checks the resulting AudioSource state.
 */
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SoundTests : World
    {
        readonly Audios audios;
        readonly AudioClip music = new AudioClip("MapBGM");

        public SoundTests()
        {
            // xUnit builds a new instance of this class for each test, so every test starts with
            // 16 idle channels.
            audios = Host.Create("GameMgr").AddComponent<Audios>();
            audios.Init();
        }

        [Fact]
        public void Music_plays_on_channel_zero_and_effects_on_a_free_channel_with_their_options()
        {
            Assert.Equal(16, audios.GetComponentsInChildren<AudioSource>().Length);

            audios.PlayBgm(music);
            AudioSource channel0 = audios.AudioSources[0];
            Assert.Same(music, channel0.clip);
            Assert.True(channel0.isPlaying);
            Assert.True(channel0.loop);
            Assert.Equal(0.4f, channel0.volume);

            AudioClip punch = new AudioClip("Punch");
            // Options follow the clip as name and value pairs, and each sets the matching
            // AudioSource property. The first free effect channel, 1, takes the clip.
            audios.PlaySfx(punch, "pitch", 1.2f, "volume", 0.5f, "loop", true, "pan", -0.3f);
            AudioSource effect = audios.AudioSources[1];
            Assert.Same(punch, effect.clip);
            Assert.True(effect.isPlaying);
            Assert.Equal(1.2f, effect.pitch);
            Assert.Equal(0.5f, effect.volume);
            Assert.True(effect.loop);
            Assert.Equal(-0.3f, effect.panStereo);

            AudioClip ding = new AudioClip("Ding");
            // With no options given, the next free channel, 2, plays at pitch 1 without looping.
            audios.PlaySfx(ding);
            Assert.Same(ding, audios.AudioSources[2].clip);
            Assert.Equal(1f, audios.AudioSources[2].pitch);
            Assert.False(audios.AudioSources[2].loop);
        }

        [Fact]
        public void With_every_effect_channel_busy_the_first_one_is_taken_over()
        {
            // These calls fill effect channels 1 to 15. The 16th effect then replaces channel 1
            // and leaves channel 15 with the last clip it got.
            for (int i = 1; i < 16; i++) audios.PlaySfx(new AudioClip("Sfx" + i));
            AudioClip last = new AudioClip("Last");
            audios.PlaySfx(last);
            Assert.Same(last, audios.AudioSources[1].clip);
            Assert.Equal("Sfx15", audios.AudioSources[15].clip.name);
        }

        [Fact]
        public void Soft_stop_fades_the_music_out_over_one_second_then_stops_it()
        {
            audios.PlayBgm(music);
            // The fade lasts about one second. At 0.5 seconds the volume is partway down and still
            // playing. At 1.05 seconds it is 0 and stopped.
            audios.SoftStopBGM(music);
            Host.Seconds(0.5f);
            AudioSource channel0 = audios.AudioSources[0];
            Assert.InRange(channel0.volume, 0.01f, 0.99f);
            Assert.True(channel0.isPlaying);
            Host.Seconds(0.55f);
            Assert.Equal(0f, channel0.volume);
            Assert.False(channel0.isPlaying);
        }

        [Fact]
        public void Pause_resume_stop_volumes_and_switches_act_on_their_channels()
        {
            AudioClip punch = new AudioClip("Punch");
            audios.PlayBgm(music);
            audios.PlaySfx(punch);
            audios.PauseBgm();
            Assert.False(audios.AudioSources[0].isPlaying);
            audios.ResumeBgm();
            Assert.True(audios.AudioSources[0].isPlaying);
            // StopSFX stops the channel holding that clip, here channel 1.
            audios.StopSFX(punch);
            Assert.False(audios.AudioSources[1].isPlaying);

            audios.SetBGMVolume(0.1f);
            // The effect volume reaches every effect channel, including channel 5, which has never
            // played.
            audios.SetSFXVolume(0.7f);
            Assert.Equal(0.1f, audios.AudioSources[0].volume);
            Assert.Equal(0.7f, audios.AudioSources[5].volume);

            // With everything disabled, the music stops and a new effect does not play.
            // Re-enabling only the music starts channel 0 again.
            audios.EnabledAll(false);
            Assert.False(audios.AudioSources[0].isPlaying);
            audios.PlaySfx(punch);
            Assert.False(audios.AudioSources[1].isPlaying);
            Assert.False(audios.isSfxEnabled());
            audios.EnabledBgm(true);
            Assert.True(audios.AudioSources[0].isPlaying);
        }

        [Fact]
        public void Resume_all_goes_on_with_what_pause_all_paused_and_replays_nothing_else()
        {
            AudioClip ding = new AudioClip("Ding");
            audios.PlayBgm(music);
            // Before PauseAll the music is disabled and Ding is already stopped. ResumeAll(null)
            // therefore restarts only Punch on channel 1.
            audios.EnabledBgm(false);
            audios.PlaySfx(new AudioClip("Punch"));
            audios.PlaySfx(ding);
            audios.StopSFX(ding);
            audios.PauseAll();
            Assert.False(audios.AudioSources[1].isPlaying);
            audios.ResumeAll(null);
            Assert.True(audios.AudioSources[1].isPlaying);
            Assert.False(audios.AudioSources[2].isPlaying);
            Assert.False(audios.AudioSources[0].isPlaying);
        }

        [Fact]
        public void Soft_stop_with_the_music_muted_leaves_the_channel_as_it_is()
        {
            audios.PlayBgm(music);
            audios.SetBGMVolume(0f);
            // With the music volume at 0, the soft stop leaves channel 0 playing even after 1.5
            // seconds.
            audios.SoftStopBGM(music);
            Host.Seconds(1.5f);
            Assert.True(audios.AudioSources[0].isPlaying);
        }
    }
}
