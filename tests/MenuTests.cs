/*
 * Drives the menu scenes through World and the static Host clock: each test opens a World on a
 * scene, advances time with Host.Run or Host.Frame, and sends clicks and key presses. It then
 * checks Application.loadedLevelName, objects found by path, and files written under the world's
 * DataDir. Each World is disposed at the end of its using block, so the next test starts from a
 * reset Host. The last test checks small start-scene helpers against known elapsed seconds.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The menus and scene changes and the scene helpers of the world.
public class MenuTests
{
	[Fact]
	public void SplashGivesWayToTheMainMenuWhereEscapeQuits ()
	{
		using (World w = new World ("Splash")) {
			// The splash must still be up after 2.5 s and gone one second later, so the switch to
			// the main menu falls between 2.5 and 3.5 s of game time.
			Host.Run (2.5f);
			Assert.Equal ("Splash", Application.loadedLevelName);
			Host.Run (1);
			Assert.Equal ("MainMenu", Application.loadedLevelName);
			Assert.False (Host.Quitting);
			// Quitting was false just before, so this one press on the main menu is what sets it.
			w.Press (KeyCode.Escape);
			Assert.True (Host.Quitting);
		}
	}

	[Fact]
	public void ButtonsLoadingAndPanelsChangeWhatIsShown ()
	{
		using (World w = new World ("MainMenu")) {
			// The music object is taken from the main menu so a later check can show it is still
			// active after the scene changes.
			GameObject music = w.Find ("Music");
			w.Click ("Auto Button");
			Assert.Equal ("AutoConnect", Application.loadedLevelName);
			w.Load ("MainMenu");
			w.Click ("Play Button");
			// w.Levels is filled from Host.LevelLoaded, so its last three entries show that Play
			// passes through the Loading scene before the start scene.
			Assert.Equal (new[] { "MainMenu", "Loading", NetworkManager.StartScene }, w.Levels.GetRange (w.Levels.Count - 3, 3));
			Assert.True (music != null && music.activeInHierarchy);
			Host.Frame ();
			Assert.NotNull (w.Find ("HUD"));

			Assert.Null (w.Find ("Menu"));
			// Escape toggles the menu: the first press shows it with its Disconnect button, and
			// the second removes it again.
			w.Press (KeyCode.Escape);
			Assert.NotNull (w.Find ("Menu/Disconnect"));
			w.Press (KeyCode.Escape);
			Assert.Null (w.Find ("Menu"));

			w.Press (KeyCode.C);
			Assert.NotNull (w.Find ("Stats Screen"));
			w.Click ("Stats Screen/Close");
			Assert.Null (w.Find ("Stats Screen"));
			w.NoErrors ();
		}
	}

	[Fact]
	public void TypedNameIsSavedAndShownAgainCut ()
	{
		using (World w = new World ("MainMenu")) {
			w.Click ("Name Button");
			w.Click ("Input");
			Host.Type ("Bartholomew Smith");
			Host.Frame ();
			w.Click ("OK");
			Assert.Equal ("MainMenu", Application.loadedLevelName);
			// The file keeps the whole typed name on its first line, even though the field later
			// shows it cut.
			Assert.Equal ("Bartholomew Smith", File.ReadAllLines (Path.Combine (w.DataDir, ClassManager.filename_name))[0]);
			w.Click ("Name Button");
			// Reopened, the field shows only the first twelve characters of the saved name,
			// trailing space included.
			Assert.Equal ("Bartholomew ", w.Get<UIInput> ("Input").text);
		}
	}

	[Fact]
	public void ChosenSkinIsSavedAsItsNumber ()
	{
		using (World w = new World ("MainMenu")) {
			w.Click ("Skin Button");
			// Picking this skin returns to the main menu and writes its number, 4, rather than its
			// name.
			w.Click ("Fox");
			Assert.Equal ("MainMenu", Application.loadedLevelName);
			Assert.Equal ("4", File.ReadAllLines (Path.Combine (w.DataDir, ClassManager.filename_skin))[0]);
		}
	}

	[Fact]
	public void SceneHelpersRunInTheWorld ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			w.Get<HUDMessage> ("HUD Message").ShowMessage ("Hello");
			Transform spinner = w.Find ("Spinner").transform;
			float start = spinner.eulerAngles.y;
			// After 0.5 s the message is still shown, and at 60 degrees a second the spinner has
			// turned about 30 degrees, with 3 either way for frame timing.
			Host.Run (0.5f);
			Assert.True (w.Get<UILabel> ("HUD Message").enabled);
			// 10 turns a minute is 60 degrees a second.
			Assert.InRange (spinner.eulerAngles.y - start, 27f, 33f);
			Assert.NotNull (w.Find ("Sparkle"));
			Assert.Equal (1f, w.Find ("Rock").transform.position.y, 3);

			Transform tag = w.Find ("Mob/Name Tag").transform;
			// The name tag faces the way the main camera looks: their forward vectors differ by
			// less than 0.001.
			Assert.True ((Camera.main.transform.forward - tag.forward).magnitude < 0.001f);
			Assert.Equal ("Mob", w.Get<TextMesh> ("Mob/Name Tag/Outline").text);

			// Times add up from load: at 1.1 s the sparkle is gone and the timed object remains,
			// at 2.3 s the timed object is gone, and by 3.1 s the HUD message is switched off.
			Host.Run (0.6f);
			Assert.Null (w.Find ("Sparkle"));
			Assert.NotNull (w.Find ("Timed"));
			Host.Run (1.2f);
			Assert.Null (w.Find ("Timed"));
			Host.Run (0.8f);
			Assert.False (w.Get<UILabel> ("HUD Message").enabled);
			w.NoErrors ();
		}
	}
}
