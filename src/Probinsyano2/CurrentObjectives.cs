/*
 * Keeps the current objective list and saves it across sessions by asset name. SaveToPrefs writes
 * the first three objectives' names to PlayerPrefs as JSON, and LoadFromPrefs reloads those assets
 * from Resources under Objectives/.
 */
using System;
using UnityEngine;

namespace Probinsyano2
{
	/// <summary>
	/// Holds the three predefined objectives for every mission
	/// </summary>
	public class CurrentObjectives : ScriptableObject
	{
		[Serializable]
		public class ObjectiveAssets
		{
			public string first;
			public string second;
			public string third;

			public ObjectiveAssets(string first, string second, string third)
			{
				this.first = first;
				this.second = second;
				this.third = third;
			}
		}

		public System.Collections.Generic.List<ObjectiveData> currentObjectives;

		private const string path = "Objectives/";
		private const string playerPrefsKey = "CurrentObjectiveNames";

		/// <summary>
		/// With fewer than three objectives nothing is written, so any earlier saved names stay in
		/// place.
		/// </summary>
		public void SaveToPrefs()
		{
			if (currentObjectives.Count < 3)
			{
				return;
			}

			ObjectiveAssets assetNames = new ObjectiveAssets(currentObjectives[0].name, currentObjectives[1].name, currentObjectives[2].name);
			string output = JsonUtility.ToJson(assetNames);

			PlayerPrefs.SetString(playerPrefsKey, output);
		}
		
		public void LoadFromPrefs()
		{
			// The null default comes back only when the key is missing, so loading before any save
			// throws.
			string input = PlayerPrefs.GetString(playerPrefsKey, null);
			if (input == null)
			{
				throw new UnityException("Cannot retrieve objective asset names!");
			}

			ObjectiveAssets assetNames = JsonUtility.FromJson<ObjectiveAssets>(input);
			// Pads to three slots so the indexed assignments below stay in range; a name with no
			// matching ObjectiveData resource loads as null.
			while (currentObjectives.Count < 3)
			{
				currentObjectives.Add(null);
			}
			currentObjectives[0] = Resources.Load(path + assetNames.first) as ObjectiveData;
			currentObjectives[1] = Resources.Load(path + assetNames.second) as ObjectiveData;
			currentObjectives[2] = Resources.Load(path + assetNames.third) as ObjectiveData;
		}
	}
}
