using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using burger;
using Example;
using UnityEngine;
using Xunit;

namespace Burger.Tests {

	/// <summary>
	/// Each job played through the example's scene, by its typed commands.
	/// </summary>
	public class SceneTests {

		private static readonly string[] shackWithBurger_s = {
			"click New shack", "type shack Test Shack", "click Open shack", "click Slot 1", "click Bun", "click Beef", "type price 3000", "click Done"
		};

		private static string savePath {
			get { return Path.Combine(Application.persistentDataPath, "save.yaml"); }
		}

		private static string run(Scene scene, params string[] commands) {
			string screen = null;
			foreach (string command in commands) {
				screen = scene.Run(command);
			}
			return screen;
		}

		[Fact]
		public void NewShackResetsTheSaveAndStoresTheTypedName() {
			Save.Instance.SetCurrentWater(5);
			Save.Instance.IncrementDay();
			Save.Instance.Burgers.Add(new BurgerData());
			string screen = run(new Scene(), "click New shack", "type shack Water Works", "click Open shack");
			Assert.Contains("[Slot 1]", screen);
			Assert.Equal(("Water Works", 25000d, 1, 0), (Save.Instance.RestaurantName, Save.Instance.CurrentWater, Save.Instance.Day, Save.Instance.Burgers.Count));
			// Only save.yaml stays; the temporary file it was copied from is gone.
			Assert.Equal(new[] { savePath }, Directory.GetFiles(Application.persistentDataPath, "save*"));
			Assert.Contains("RestaurantName: Water Works", File.ReadAllText(savePath));
		}

		[Fact]
		public void OnlyUnlockedSlotsOpenAndTheEditorSavesTheBurger() {
			var scene = new Scene();
			Assert.DoesNotContain("burger:", run(scene, "click New shack", "click Open shack", "click Slot 2"));
			run(scene, "click Slot 1", "click Bun", "click Beef", "type burger Stack", "type price 3000", "click Done");
			// A price that is not a number leaves the price as it was.
			Assert.Contains("price: 3000_", run(scene, "click Slot 1"));
			run(scene, "type price lots", "click Done");
			BurgerData burger = Save.Instance.Burgers.Single();
			Assert.Equal(("Stack", 3000d, "Bun Beef"), (burger.Name, burger.Price, string.Join(" ", burger.Ingredients)));
			Assert.Contains("- Name: Stack", File.ReadAllText(savePath));
		}

		[Fact]
		public void OpeningForTheDayNeedsABurgerWithIngredients() {
			var scene = new Scene();
			Assert.Contains("[Need 1 burger!]", run(scene, "click New shack", "click Open shack", "click Slot 1", "click Open for the day"));
			Assert.Contains("water meter", run(scene, "click Beef", "click Need 1 burger!"));
		}

		[Fact]
		public void ADayCommitsTheWaterThenEndsWithSpendingEarningsAndReviews() {
			var scene = new Scene();
			run(scene, shackWithBurger_s);
			run(scene, "click Open for the day");
			Assert.True(Save.Instance.CurrentWater <= 0);
			// The first patron pays at the ordering line, half a unit further up on the left.
			SimulationPatron first = scene.Root.GetComponentsInChildren<SimulationPatron>()[0];
			while (first.GetComponentInChildren<UnityEngine.UI.RawImage>() == null) {
				scene.Run("wait 0");
			}
			Assert.Equal(new Vector3(-2, 10.5f), first.transform.position);
			string screen = run(scene, "wait 20");
			Match result = Regex.Match(screen, @"consumed (\d+)L\[\[Art/waterIcon\]\].*\n.*earned (\d+)L");
			int spent = int.Parse(result.Groups[1].Value), earned = int.Parse(result.Groups[2].Value);
			// The results show whole litres.
			Assert.InRange(Save.Instance.CurrentWater - (25000 - spent + earned), 0, 2);
			Assert.Equal(0, earned % 3000);
			Assert.Equal(Save.Instance.CurrentWater / Save.Instance.MaxWater, scene.Root.GetComponentsInChildren<UnityEngine.UI.Image>().Single().fillAmount, 6);
			Assert.Equal(6, scene.Root.GetComponentsInChildren<TextPlus>().Count(text => text.text != ""));
		}

		[Fact]
		public void ResultsLeadToTheNextDayOrAfterALossToTheStart() {
			var scene = new Scene();
			run(scene, shackWithBurger_s);
			Assert.Contains("[Slot 1]", run(scene, "click Open for the day", "wait 20", "click Continue"));
			Assert.Equal(2, Save.Instance.Day);
			// Nobody buys a burger priced 0, so all the water goes.
			string screen = run(scene, "click Slot 1", "type price 0", "click Done", "click Open for the day", "wait 20");
			Assert.Contains("That's the end of Test Shack", screen);
			Assert.DoesNotContain("Reviews:", screen);
			Assert.Contains("[New shack]", run(scene, "click Continue"));
			// The next game's results show their reviews again.
			run(scene, shackWithBurger_s);
			run(scene, "click Open for the day", "wait 20");
			Assert.Equal(6, scene.Root.GetComponentsInChildren<TextPlus>().Count(text => text.text != ""));
		}

		[Fact]
		public void ReachingMaxWaterWins() {
			var scene = new Scene();
			run(scene, shackWithBurger_s);
			// The first five patrons of day 1 buy at any price unless vegan, so the day ends above one
			// litre.
			Save.Instance.MaxWater = 1;
			try {
				Assert.Contains("Well done!", run(scene, "click Open for the day", "wait 20"));
			} finally {
				Save.Instance.MaxWater = 1e7;
			}
			Assert.Contains("[New shack]", run(scene, "click Continue"));
			Assert.Equal(1, Save.Instance.Day);
		}

		[Fact]
		public void HoldingTheMouseFastForwardsTheDay() {
			var scene = new Scene();
			run(scene, shackWithBurger_s);
			run(scene, "click Open for the day", "hold");
			// About ten patrons: a third of them is below the lowest speed.
			Assert.Equal(15, Time.timeScale);
			Assert.Contains("Reviews:", run(scene, "wait 2"));
			Assert.Equal(1, Time.timeScale);
		}

		[Fact]
		public void BurgersFloatUpBehindTheMenusAndHideDuringTheDay() {
			var scene = new Scene();
			scene.Run("wait 20");
			ScrollBurger[] burgers = scene.Root.GetComponentsInChildren<ScrollBurger>();
			// Forty have started; each is gone within 13 seconds, once past y 1200.
			Assert.InRange(burgers.Length, 1, 30);
			Assert.All(burgers, burger => Assert.InRange(burger.transform.position.y, -100, 1200));
			run(scene, shackWithBurger_s);
			run(scene, "click Open for the day");
			Assert.Empty(scene.Root.GetComponentsInChildren<ScrollBurger>());
		}

		[Fact]
		public void TheTestSceneNamesTheShackAndRecoloursBeefAndTofu() {
			Assert.Equal("Shack: Test me out plz\nBeef middle: #8B4513\nTofu middle: #F5F0DC\n", Scene.TempDataLoad());
			Assert.Contains("RestaurantName: Test me out plz", File.ReadAllText(savePath));
		}

	}

}
