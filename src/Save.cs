/*
 * Game state kept as one lazily loaded object. It is read from a default YAML resource, and its
 * starting name, water and day are kept for NewGame. Each setter writes the whole object to
 * save.yaml in Unity's persistent data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace burger {
	
	public class Save {

		private const string saveResourcesLocation = "Data/save.yaml";
		private static string saveOutput_s;

		private static Save instance;
		
		public static Save Instance {
			get {
				if (instance == null) {
					instance = YamlHandler.LoadYamlResource<Save>("Data/defaultSave");
					instance.RefreshSave();
					// The defaults are captured after the first save, so NewGame returns to the
					// values from the resource.
					instance.DefaultRestaurantName = instance.RestaurantName;
					instance.DefaultCurrentWater = instance.CurrentWater;
					instance.DefaultDay = instance.Day;
				}

				return instance;
			}
		}

		internal GameState GameState { get; set; }

		public string RestaurantName { get; private set; }

		public double CurrentWater { get; private set; }

		public double MaxWater = 1e7;

		public List<BurgerData> Burgers { get; private set; }

		public int Day { get; private set; }
		
		private string DefaultRestaurantName { get; set; }
		private double DefaultCurrentWater { get; set; }
		private int DefaultDay { get; set; }

		public void NewGame() {
			RestaurantName = DefaultRestaurantName;
			CurrentWater = DefaultCurrentWater;
			Burgers.Clear();
			Day = DefaultDay;
			// NewGame empties the burger list rather than restoring it from the resource.
			RefreshSave();
		}

		public void SetRestaurantName(string name) {
			RestaurantName = name;
			RefreshSave();
		}

		public void SetCurrentWater(double value) {
			CurrentWater = value;
			RefreshSave();
		}

		public void AddCurrentWater(double value) {
			SetCurrentWater(CurrentWater + value);
		}

		public void IncrementDay() {
			++Day;
			RefreshSave();
		}

		public void RefreshSave() {
			// The output path is built on the first save and then reused.
			if (string.IsNullOrEmpty(saveOutput_s)) {
				saveOutput_s = Path.Combine(Application.persistentDataPath, "save.yaml");
			}
			// The YAML is first written to a uniquely named temp file and then copied over
			// save.yaml. If the write throws, the existing save file is left as it was.
			string tempPath = Path.Combine(Application.persistentDataPath, "save_" + Guid.NewGuid() + ".yaml");
			YamlHandler.SaveYaml(this, tempPath);
			File.Copy(tempPath, saveOutput_s, true);
			File.Delete(tempPath);
		}

	}

}
