/*
 * Exercises the AudioManager in two small scenes built by Kit.Sounds, where each pair gives a clip
 * name and its length in seconds. Every test calls TwoScenes first, then drives the manager and
 * advances time with Host.Wait. It checks the "sound" lines the manager prints, which AudioSources
 * are still playing, and how many clones sit under the manager.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>AudioManager: cloned plays that overlap, loops, pause, and mute carried to the next scene.</summary>
	public class AudioTests : GameTest {
		/// <summary>
		/// Read afresh on every use, so after a scene load it returns the manager of the new scene,
		/// which the mute test compares against the first one.
		/// </summary>
		static AudioManager Audio => AudioManager.audio;

		void TwoScenes() {
			Host.Setup();
			Engine.AddScene("SoundsA", () => Kit.Sounds(("pop", 1), ("music", 3)));
			// The second scene lowers its pop source to 0.5 so that ClearMute can be seen
			// restoring the scene's own volume rather than full volume.
			Engine.AddScene("SoundsB", () => Kit.Sounds(("pop", 1)).GetComponentInChildren<AudioSource>(true).volume = 0.5f);
			Engine.LoadSceneNow("SoundsA");
			Host.Wait(0.1f);
		}

		static int Playing(string clip) => Engine.Components<AudioSource>().Count(s => s.isPlaying && s.clip.name == clip);
		int Clones(string name) => Audio.transform.Cast<Transform>().Count(t => t.name == name + "(Clone)");

		[Fact]
		public void PlaysOverlapAsClonesRemovedAfterTheClipOrTheGivenTime() {
			// Trace: plays start at 0, 0.5 and 0.5, the last limited to 0.2 s; that clone ends at
			// 0.7, the first one-second clip at 1.0 and the other at 1.5, so the checks at 0.8,
			// 1.1 and 1.6 see 2, 1 and 0 clones.
			TwoScenes();
			Audio.setActiveSoundAgain("pop");
			Host.Wait(0.5f);
			Audio.setActiveSoundAgain("pop");
			Audio.setActiveSoundAgain("pop", 0.2f);
			Host.Wait(0.1f);
			Assert.Equal(3, Count("sound pop"));
			Assert.Equal(3, Playing("pop"));
			Host.Wait(0.2f);
			Assert.Equal(2, Clones("pop"));
			Host.Wait(0.3f);
			Assert.Equal(1, Clones("pop"));
			Host.Wait(0.5f);
			Assert.Equal(0, Clones("pop"));
			Assert.Equal(0, Playing("pop"));
			NoException();
		}

		[Fact]
		public void MuteCarriesToTheNextSceneAndClearMuteRestoresItsVolumes() {
			TwoScenes();
			AudioManager first = Audio;
			Audio.Mute();
			Audio.setActiveSoundAgain("pop");
			UnityEngine.SceneManagement.SceneManager.LoadScene("SoundsB");
			Host.Wait(0.1f);
			Assert.NotSame(first, Audio);
			Audio.setActiveSoundAgain("pop");
			Audio.setActiveSound("pop");
			Host.Wait(0.5f);
			// No play while muted prints a line, neither before the scene change nor after it.
			Assert.Equal(0, Count("sound pop"));
			Audio.ClearMute();
			Assert.Equal(0.5f, Audio.GetComponentInChildren<AudioSource>(true).volume);
			Audio.setActiveSoundAgain("pop");
			Host.Wait(0.1f);
			Assert.Equal(1, Count("sound pop"));
		}

		[Fact]
		public void PauseHoldsEverySoundAndPlayResumesThemOnlyWhenNotMuted() {
			TwoScenes();
			Audio.setActiveSound("music");
			Host.Wait(0.5f);
			Audio.SetSound("Pause");
			// The three-second clip was paused 0.5 s in, so it still has 2.5 s left after this
			// wait instead of having ended.
			Host.Wait(3);
			Audio.Mute();
			// Play resumes nothing while muted.
			Audio.SetSound("Play");
			Assert.Equal(0, Playing("music"));
			Audio.ClearMute();
			Audio.SetSound("Play");
			// Resumed with 2.5 s left, the music still plays at 2.4 s and has stopped by 2.6 s.
			Host.Wait(2.4f);
			Assert.Equal(1, Playing("music"));
			Host.Wait(0.2f);
			Assert.Equal(0, Playing("music"));
		}

		[Fact]
		public void LoopPlaysItsCountSpacedAndANewLoopStopsTheOneBefore() {
			TwoScenes();
			var times = new List<double>();
			Audio.setActiveSoundAgain("pop", 0.5f, 3);
			// Steps one frame at a time and records Time.time on each frame that printed a new
			// pop, so the plays come out 0, 0.5 and 1 s after the first.
			for (int i = 0; i < 120; i++) {
				int n = Count("sound pop");
				Engine.Step();
				if (Count("sound pop") > n) times.Add(Time.time);
			}
			Assert.Equal(new[] { 0, 0.5, 1 }, times.Select(t => System.Math.Round(t - times[0], 1)));
			Audio.setActiveSoundAgain("pop", 0.5f, 5);
			Host.Wait(0.6f);
			Audio.setActiveSoundAgain("music", 1, 0.5f, 2);
			Host.Wait(3);
			// The first loop gives three plays; the second, asked for five, gives four before the
			// music loop replaces it.
			Assert.Equal(3 + 4, Count("sound pop"));
			Assert.Equal(2, Count("sound music"));
		}

		[Fact]
		public void GetTimeGivesTheClipLengthAndZeroWithAWarningForAnUnknownName() {
			TwoScenes();
			// GetTime returns the length given to Kit.Sounds, 3 s for music; an unknown name gives
			// 0 and prints a warning.
			Assert.Equal(3, Audio.GetTime("music"));
			Assert.Equal(0, Audio.GetTime("drum"));
			Assert.True(Printed("warning No Audio has name samedrum"));
		}
	}
}
