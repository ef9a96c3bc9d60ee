/*
 * Runs one day of sales. On enable, every patron is created up front. Each patron picks a burger
 * by diet and price, and its water cost is taken from the day's water before anyone moves. Reviews
 * are written and the remaining water is saved. Purchase prices are added back as patrons reach
 * the counter and leave. Once every patron has removed itself, the results are shown a single time
 * and the game state is set. Dismissing the results advances the day or returns to the start menu.
 * Holding the mouse button speeds up time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace burger {

	public class SimulationRunner : MonoBehaviour {

		[SerializeField]
		private GameObject resultsMenu = null;
		[SerializeField]
		private GameObject patronObject = null;

		[SerializeField]
		private MenuSystem menuSystem = null;

		[SerializeField]
		private Image waterMeterImage = null;
		[SerializeField]
		private Text shackNameText = null;

		private bool hasShownResults = false;

		private double amountSpent;
		private double amountEarned;

		private List<SimulationPatron> patrons = new List<SimulationPatron>();

		private List<string> reviews = new List<string>();

		/// <summary>
		/// Patrons pay less each day: day 1 gives 1.0, and day 11 gives 0.7.
		/// </summary>
		private double waterPriceMultiplier { get { return 1 - .03 * (Save.Instance.Day - 1); } }

		public void OnEnable() {
			Reset();
			// The scrolling burgers are hidden for the simulation and shown again in
			// OnResultsScreenDismiss.
			GameObject.FindObjectOfType<BurgerScroll>().SetVisibility(false);
		}

		private void Reset() {
			patrons.Clear();
			resultsMenu.SetActive(false);
			hasShownResults = false;
			amountEarned = 0;
			reviews.Clear();
			shackNameText.text = Save.Instance.RestaurantName;

			double waterLeftToSpend = Save.Instance.CurrentWater;
			// Max needs a non-empty list. It is charged for each patron who buys nothing.
			double maxWaterCost = Save.Instance.Burgers.Max(b => b.GetActualWaterCost());
			// These stay true only if no patron ever gets past the diet filter with a vegetarian
			// or a non-vegetarian burger. The review loop below reads them.
			bool veganRejectsMeat = true;
			bool carnivoreRejectsVegan = true;
			// Patrons are added until the water is used up or 1000 exist. With 100 water and a
			// cost of 30 each, four patrons appear and the water ends at -20.
			while (waterLeftToSpend > 0 && patrons.Count < 1000) {
				GameObject patronGO = Instantiate(patronObject);
				patronGO.transform.SetParent(transform, false);
				SimulationPatron patron = patronGO.GetComponent<SimulationPatron>();
				List<BurgerData> burgerOptions = new List<BurgerData>(Save.Instance.Burgers);
				// The loop walks backward, so RemoveAt doesn't skip the element after a removed
				// one.
				for (int i = burgerOptions.Count - 1; i >= 0; i--) {
					if (burgerOptions[i] == null || burgerOptions[i].Ingredients.Count == 0 || burgerOptions[i].Price == 0) {
						burgerOptions.RemoveAt(i);
					}
				}
				// Shuffle the burgers they'll want to eat
				burgerOptions.Shuffle();
				double maxDesiredPrice = 0;
				// Random.Range with ints excludes the upper bound, so about 4% are vegan and 31%
				// carnivore. A patron can be both, and then every burger is filtered out.
				bool isVegan = Random.Range(0, 100) < 4;
				bool isCarnivore = Random.Range(0, 100) < 31;

				// The first shuffled burger that passes the diet and price checks is chosen. Any
				// that fail are dropped, and an empty list means no purchase.
				while (burgerOptions.Count > 0) {
					if (isVegan && !burgerOptions[0].IsVegetarian() || isCarnivore && burgerOptions[0].IsVegetarian()) {
						burgerOptions.RemoveAt(0);
						continue;
					}
					if (burgerOptions[0].IsVegetarian()) {
						veganRejectsMeat = false;
					}
					if (!burgerOptions[0].IsVegetarian()) {
						carnivoreRejectsVegan = false;
					}
					// A reasonable price of 10, a roll of 1.3 and day 1 give 13. A plain burger
					// drops to 9.75, and one that also has no patty drops to 4.875.
					maxDesiredPrice = burgerOptions[0].GetReasonableIngredientPrice() * Random.Range(1.2, 1.5) * waterPriceMultiplier;
					if (burgerOptions[0].IsPlain()) {
						maxDesiredPrice *= .75f;
					}
					if (burgerOptions[0].IsUnbalanced()) {
						maxDesiredPrice *= .85f;
					}
					if (burgerOptions[0].HasNoPatty()) {
						maxDesiredPrice *= .5f;
					}
					// On day one the first five patrons accept any price.
					if (Save.Instance.Day <= 1 && patrons.Count < 5) {
						maxDesiredPrice = double.MaxValue;
					}
					if (burgerOptions[0].Price <= maxDesiredPrice) {
						break;
					} else {
						burgerOptions.RemoveAt(0);
					}
				}

				waterLeftToSpend -= burgerOptions.Count > 0 ? burgerOptions[0].GetActualWaterCost() : maxWaterCost;
				// The chosen burger is found by name in the full list, taking the first match, or
				// -1 if none. Start x alternates between -2 and 2, and y drops by 7 per patron:
				// the first starts at -2, the second at -9. Each lambda captures its own patron
				// variable.
				patron.Initialize(burgerOptions.Count > 0 ? Save.Instance.Burgers.FindIndex(bd => bd.Name != null && bd.Name.Equals(burgerOptions[0].Name)) : -1, 
					patrons.Count % 2 == 0 ? -2 : 2, -2 - (7 * patrons.Count), OnBurgerPurchase, () => { OnPatronDestroy(patron); });
				patrons.Add(patron);
			}
			// Create reviews. Only show a couple. Higher priority for negative reviews.
			for (int i = 0; i < Save.Instance.Burgers.Count; i++) {
				BurgerData burger = Save.Instance.Burgers[i];
				if (burger == null || burger.Name == null || burger.Ingredients.Count == 0) {
					continue;
				}
				if (burger.IsPlain()) {
					reviews.Add(string.Format(Random.Bool() ?
						"I found the {0} rather unimaginative." : "The {0} seemed pretty boring.", burger.Name));
				}
				if (burger.IsUnbalanced()) {
					reviews.Add(string.Format("The {0} is just too much of one thing.", burger.Name));
				}
				if (burger.HasNoPatty()) {
					reviews.Add(string.Format("Why does the {0} have no protein?", burger.Name));
				}
				// Prices above 1.5 times the reasonable price draw a complaint, and prices below
				// 0.7 times draw praise. A reasonable price of 10 makes the range 7 to 15.
				if (burger.GetReasonableIngredientPrice() * 1.5 < burger.Price) {
					reviews.Add(string.Format(Random.Bool() ?
						"That {0}? Way too pricey." : "I thought about getting the {0}, but it's pretty expensive...", burger.Name));
				}
				if (burger.GetReasonableIngredientPrice() * .7 > burger.Price) {
					reviews.Add(string.Format(Random.Bool() ?
						"The {0} is super cheap. I'd pay twice as much!" : "The price on the {0} is so low. It's a steal!", burger.Name));
				}
				// The diet reviews are about the whole menu, so each is added once.
				if (carnivoreRejectsVegan) {
					reviews.Add("Where's the meat??");
					carnivoreRejectsVegan = false;
				}
				if (veganRejectsMeat) {
					reviews.Add(Random.Bool() ?
						"Would've liked more vegetarian options." : "Everything they sold had meat, so I left.");
					veganRejectsMeat = false;
				}
			}
			// Lowest priority: generic good reviews
			while (reviews.Count < 3) {
				int choice = Random.Range(0, 5);
				reviews.Add(
					choice == 0 ? "Loved the burgers! Keep it up!" :
					choice == 1 ? 
					"Everything seemed to be a good value." :
					choice == 2 ?
					"Quick service, great food." :
					choice == 3 ?
					"Well worth the trip!" :
					(Save.Instance.Burgers.Count > 1 ? "All the burgers looked good...I almost couldn't decide!" : "I'm coming back tomorrow!"));
			}

			// Water was deducted as patrons were created, so the amount spent is the starting
			// water minus what is left, and may exceed it.
			amountSpent = Save.Instance.CurrentWater - waterLeftToSpend;
			// The saved water can be negative here. Purchase prices are added back later, one by
			// one.
			Save.Instance.SetCurrentWater(waterLeftToSpend);
			waterMeterImage.fillAmount = (float) (Save.Instance.CurrentWater / Save.Instance.MaxWater);
		}

		private void OnBurgerPurchase(double amountPaid) {
			// Each purchase adds its price to the saved water right away.
			OnWaterChanged(amountPaid);
			amountEarned += amountPaid;
		}

		private void OnWaterChanged(double amountChanged) {
			Save.Instance.AddCurrentWater(amountChanged);
			waterMeterImage.fillAmount = (float) (Save.Instance.CurrentWater / Save.Instance.MaxWater);
		}

		private void OnPatronDestroy(SimulationPatron patron) {
			patrons.Remove(patron);
		}

		public void Update() {
			// Holding the mouse speeds up time, and releasing it or reaching the results returns
			// to normal speed.
			if (Input.GetMouseButtonDown(0) && !hasShownResults) {
				OnFastForwardChange(true);
			} else if (Input.GetMouseButtonUp(0) || hasShownResults) {
				OnFastForwardChange(false);
			}
			// Patrons remove themselves when destroyed, so an empty list means the day is over.
			if (patrons.Count > 0) {
				return;
			}
			if (!hasShownResults) {
				ShowResultsScreen();
				hasShownResults = true;
			}
		}

		private void ShowResultsScreen() {
			resultsMenu.SetActive(true);
			// There are three outcomes. Reaching MaxWater wins. Water above zero shows the day's
			// summary and three reviews. Anything else loses.
			if (Save.Instance.CurrentWater >= Save.Instance.MaxWater) {
				TextPlus[] textPlusComponents = resultsMenu.GetComponentsInChildren<TextPlus>();
				textPlusComponents[1].text = "You have saved up enough water to fill 0.00001% of a small reservoir.\nWell done!";
				Save.Instance.GameState = GameState.Won;
			} else if (Save.Instance.CurrentWater > 0) {
				TextPlus[] textPlusComponents = resultsMenu.GetComponentsInChildren<TextPlus>(true);
				// Element 1 holds the main message, and elements 3 to 5 hold the reviews.
				textPlusComponents[1].text = string.Format("You consumed {0}L[[Art/waterIcon]] to make burgers.\nYou earned {1}L[[Art/waterIcon]] from the burgers you sold.", (int)amountSpent, (int)amountEarned);
				textPlusComponents[0].gameObject.SetActive(true);
				textPlusComponents[2].gameObject.SetActive(true);
				int numReviews = 3;
				reviews.Shuffle();
				for (int i = 0; i < numReviews; i++) {
					// A loss hides the reviews, so they are shown again here.
					textPlusComponents[3 + i].gameObject.SetActive(true);
					textPlusComponents[3 + i].text = reviews[i];
				}
			} else {
				TextPlus[] textPlusComponents = resultsMenu.GetComponentsInChildren<TextPlus>(true);
				textPlusComponents[1].text = string.Format("You used too much water making burgers and couldn't sell enough to profit.\nThat's the end of {0}", Save.Instance.RestaurantName);
				// A loss hides elements 2 to 5, leaving only the message.
				for (int i = 2; i < 6; i++) {
					textPlusComponents[i].gameObject.SetActive(false);
				}
				Save.Instance.GameState = GameState.Lost;
			}
		}

		public void OnResultsScreenDismiss() {
			// Playing moves on to the next day's design screen. Lost and Won both return to the
			// start menu, where StartScreen sets the state back to Playing.
			switch (Save.Instance.GameState) {
				case GameState.Playing:
					Save.Instance.IncrementDay();
					resultsMenu.SetActive(false);
					gameObject.SetActive(false);
					menuSystem.SwitchScenes((int)GameScreens.DesignBurgers);
					break;
				case GameState.Lost:
					resultsMenu.SetActive(false);
					gameObject.SetActive(false);
					menuSystem.SwitchScenes((int)GameScreens.StartMenu);
					break;
				case GameState.Won:
					resultsMenu.SetActive(false);
					gameObject.SetActive(false);
					menuSystem.SwitchScenes((int)GameScreens.StartMenu);
					break;
			}
			GameObject.FindObjectOfType<BurgerScroll>().SetVisibility(true);
		}

		public void OnFastForwardChange(bool isFastForwarding) {
			// Fast-forward speed scales with the patrons left, clamped to 15–60: 90 patrons give
			// 30, and 300 give 60. Scaling fixedDeltaTime by the same factor keeps 50 physics
			// steps per real second.
			Time.timeScale = isFastForwarding ? Mathf.Clamp(patrons.Count / 3f, 15, 60) : 1;
			Time.fixedDeltaTime = Time.timeScale * .02f;
		}

	}

}
