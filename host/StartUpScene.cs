using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RaltaVan.Animation;
using RaltaVan.Screen;
using RaltaVan.Screen.Elements;
using RaltaVan.Screen.StartScreen;
using RaltaVan.SeldevexObject;

namespace Seldevex
{
	/// <summary>
	/// Plays the host's part for the StartUp scene: when it loads, adds its camera, the MenuContainer with the buttons,
	/// texts, images and symbologies its fields name, and the StartScreenContainer with its darken layer and characters.
	/// </summary>
	public static class StartUpScene
	{
		static readonly string[] BUTTONS = { "saveButton", "continueButton", "newGameButton", "optionsButton", "creditsButton", "exitButton",
			"mainMenuButton", "helpButton", "cheatButton", "DEButton", "ENButton", "gameCenterButton" };

		public static void Add()
		{
			// Each call adds another handler, so calling Add twice builds the StartUp objects
			// twice on every load.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name == "StartUp")
				{
					Create();
				}
			};
		}

		public static MenuContainer Menu { get; private set; }

		/// <summary>
		/// gName must name a non-public instance field of MenuContainer that holds a Button, or the
		/// reflection lookup or the cast throws.
		/// </summary>
		public static Button MenuButton(string gName) => (Button)Get(Menu, gName);

		static void Create()
		{
			// Tagged MainCamera so that Camera.main finds it.
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			GameObject menuObject = new GameObject("Menu");
			menuObject.AddComponent<GraphicRaycaster>();
			Menu = menuObject.AddComponent<MenuContainer>();
			GameObject group = Add<RectTransform>("MenuGroup", menuObject.transform).gameObject;
			Set(Menu, "menuGroup", group);
			// Each BUTTONS entry must name a Button field of MenuContainer, or Set throws.
			foreach (string name in BUTTONS)
			{
				Button button = Add<Button>(name, group.transform);
				button.gameObject.AddComponent<Text>();
				Set(Menu, name, button);
			}
			Set(Menu, "acceptButtonImage", AddSymbology("AcceptButton", menuObject.transform));
			Set(Menu, "profileSymbology", AddSymbology("Profile", menuObject.transform));
			Set(Menu, "startText", AddSymbology("StartText", menuObject.transform));
			Set(Menu, "versionText", Add<Text>("Version", menuObject.transform));
			Set(Menu, "logoEN", Add<Image>("LogoEN", menuObject.transform));
			Set(Menu, "logoDE", Add<Image>("LogoDE", menuObject.transform));

			StartScreenContainer startScreen = new GameObject("StartScreen").AddComponent<StartScreenContainer>();
			Set(startScreen, "darkenLayer", Add<Image>("DarkenLayer", startScreen.transform));
			foreach (string name in new[] { "gondel", "windmesser" })
			{
				CharacterObject character = CharacterObject.CreateAndAddCharacterObject(new GameObject(name), name);
				character.ActAnimationHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"), 12);
				// The handler is parented under its character, so it moves and is destroyed with
				// it.
				character.ActAnimationHandler.transform.SetParent(character.transform);
				Set(startScreen, name, character);
			}

			if (Debug.isDebugBuild)
			{
				// A development build's StartUp also holds the debug start menu, a button for each of its fields.
				DebugStartMenuInit debugMenu = new GameObject("DebugStartMenu").AddComponent<DebugStartMenuInit>();
				// Every non-public field declared on DebugStartMenuInit itself gets a Button, so a
				// field of any other type makes SetValue throw.
				foreach (FieldInfo field in typeof(DebugStartMenuInit).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					field.SetValue(debugMenu, Add<Button>(field.Name, debugMenu.transform));
				}
			}
		}

		static T Add<T>(string gName, Transform gParent) where T : Component
		{
			GameObject go = new GameObject(gName);
			go.transform.SetParent(gParent);
			return go.AddComponent<T>();
		}

		static Symbology AddSymbology(string gName, Transform gParent)
		{
			Symbology symbology = Add<Symbology>(gName, gParent);
			symbology.textLabel = Add<Text>("Label", symbology.transform);
			symbology.image = Add<Image>("Image", symbology.transform);
			return symbology;
		}

		/// <summary>
		/// Only non-public instance fields match, so a public field of the same name is not found.
		/// </summary>
		static FieldInfo Field(object gTarget, string gName) => gTarget.GetType().GetField(gName, BindingFlags.Instance | BindingFlags.NonPublic);

		public static object Get(object gTarget, string gName) => Field(gTarget, gName).GetValue(gTarget);

		static void Set(object gTarget, string gName, object gValue) => Field(gTarget, gName).SetValue(gTarget, gValue);
	}
}
