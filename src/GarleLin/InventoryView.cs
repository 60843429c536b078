/*
 * Inspector helpers for moving the inventory into and out of JSON. Export serializes a new
 * InventoryData, whose getters read the current database, into debugExportString. Import works
 * only through side effects: deserializing runs the property setters that write to the database,
 * and the returned object is discarded.
 */
using UnityEngine;
using Subscription.Serialization.JsonFx;

namespace GarleLin {
	public class InventoryView : MonoBehaviour {
		public InventoryData inventory;

		[SerializeField] string debugExportString;
		[SerializeField] string debugImportString;

		public void Import(string json) {
			JsonReader.Deserialize<InventoryData>(json);
		}

		[EasyEditor.Inspector]
		public void ExportDebug() {
			var json = JsonWriter.Serialize(new InventoryData());
			debugExportString = json;
		}

		[EasyEditor.Inspector]
		public void ImportDebug() {
			JsonReader.Deserialize<InventoryData>(debugImportString);
		}
	}
}
