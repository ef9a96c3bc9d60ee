using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using burger;
using UnityEngine;
using Xunit;

// Save.Instance and IngredientsData.Instance are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Burger.Tests {

	public class RulesTests {

		[ModuleInitializer]
		internal static void UseTemporarySaveFolder() {
			// A module initializer runs before any test code, so every save in this run goes to a
			// new temporary folder, which the getter creates on first use.
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "burger-tests-" + Guid.NewGuid());
		}

		/// <summary>
		/// A colour that does not parse leaves the default all-zero colour, so a bad expected value
		/// fails as a mismatch rather than an exception.
		/// </summary>
		private static Color html(string color) {
			ColorUtility.TryParseHtmlString(color, out Color parsed);
			return parsed;
		}

		/// <summary>
		/// Each row: ingredients from bottom to top, the cost both methods must give, the four
		/// flags, the image height and its top pixel colour.
		/// </summary>
		[Theory]
		[InlineData("Bun Beef Beef", 4748, false, true, true, false, 14, "#8B4513")]
		[InlineData("Bun Beef Beef Cheese", 4844, false, false, false, false, 16, "#FFC30B")]
		[InlineData("Bun Tofu Cheese Lettuce", 544, true, false, false, false, 14, "#4CAF50")]
		[InlineData("Bun Cheese", 224, true, true, false, true, 8, "#FFC30B")]
		public void BurgerRulesAndImageFollowItsIngredients(string ingredients, double cost, bool vegetarian, bool plain, bool unbalanced, bool noPatty, int height, string topColor) {
			var burger = new BurgerData();
			burger.Ingredients.AddRange(ingredients.Split(' '));
			Assert.Equal((cost, cost), (burger.GetActualWaterCost(), burger.GetReasonableIngredientPrice()));
			Assert.Equal((vegetarian, plain, unbalanced, noPatty), (burger.IsVegetarian(), burger.IsPlain(), burger.IsUnbalanced(), burger.HasNoPatty()));
			Texture2D image = burger.Image;
			Assert.Equal((16, height), (image.width, image.height));
			// The first ingredient is at the bottom, the last on top.
			Assert.Equal(html("#C8863C"), image.GetPixels()[0]);
			Assert.Equal(html(topColor), image.GetPixels().Last());
		}

		[Fact]
		public void RecolorSectionsTintsEqualBandsFromTheBottomAndKeepsAlpha() {
			var texture = new Texture2D(2, 4);
			Color[] white = Enumerable.Repeat(Color.white, 8).ToArray();
			white[7].a = .5f;
			texture.SetPixels(white);
			// Four rows and two colours give bands of two rows, so pixels 0 to 3 turn red and 4 to
			// 7 blue; white times each tint is the tint itself.
			Color[] pixels = texture.RecolorSections(new[] { "#FF0000", "#0000FF" }).GetPixels();
			Assert.Equal(new[] { 1f, 1f, 1f, 1f, 0f, 0f, 0f, 0f }, pixels.Select(p => p.r));
			Assert.Equal(new[] { 0f, 0f, 0f, 0f, 1f, 1f, 1f, 1f }, pixels.Select(p => p.b));
			Assert.Equal(.5f, pixels[7].a);
		}

		[Fact]
		public void YamlHandlerSavesAndLoadsAndLogsAndRethrowsFailures() {
			string file = Path.Combine(Application.persistentDataPath, "burger.yaml");
			var burger = new BurgerData { Name = "Stack", Price = 12.5 };
			burger.Ingredients.Add("Beef");
			YamlHandler.SaveYaml(burger, file);
			BurgerData loaded = YamlHandler.LoadYaml<BurgerData>(file);
			Assert.Equal(("Stack", 12.5, "Beef"), (loaded.Name, loaded.Price, loaded.Ingredients.Single()));
			Assert.Equal("Stack", YamlHandler.LoadYamlResource<BurgerData>(new TextAsset(File.ReadAllText(file))).Name);
			Assert.Equal(1, YamlHandler.LoadYamlResource<Save>("Data/defaultSave").Day);

			// Standard error is swapped for a buffer and restored in finally, so a failed
			// assertion does not leave later output captured.
			TextWriter error = Console.Error;
			var log = new StringWriter();
			Console.SetError(log);
			try {
				Assert.Throws<FileNotFoundException>(() => YamlHandler.LoadYaml<BurgerData>(file + ".missing"));
				Assert.Throws<NullReferenceException>(() => YamlHandler.LoadYamlResource<Save>("Data/missing"));
			} finally {
				Console.SetError(error);
			}
			Assert.Equal("Could not load " + file + ".missing\nCould not load Data/missing\n", log.ToString());
		}

		[Fact]
		public void TextPlusPlacesAnIconAtItsKeysQuad() {
			Engine.Reset();
			TextPlus text = new GameObject("text").AddComponent<TextPlus>();
			text.text = "ab[[Art/waterIcon]]";
			// The frame rebuilds the text that its setter marked dirty, which is when the icon is
			// placed.
			Engine.Frame(.1f);
			UnityEngine.UI.RawImage icon = text.GetComponentsInChildren<UnityEngine.UI.RawImage>().Single();
			Assert.Equal("waterIcon", icon.texture.name);
			// The quad's tag starts at character 2; its bottom left vertex is at x 2 × 7, and
			// the icon's centre lies half its size past it.
			Assert.Equal(new Vector3(21, 7), icon.rectTransform.position);
			// The default font size of 14 gives both the 7-unit character width above and the
			// icon's side.
			Assert.Equal(new Vector2(14, 14), icon.rectTransform.sizeDelta);
		}

	}

}
