using UnityEngine;
using System;
using System.Collections.Generic;
// GDE Schema: Hats

#pragma warning disable 414 // disables some warnings related to unused items

using SimpleJSON;

namespace GameDataEditor
{
	// Hats code interface
	public class GDEHatsData : IGDEData
	{
		// Data members
		public List<GDEClothItemData> Hats;
		
		// Constructor
		public GDEHatsData (string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		// Keys
		private static string HatsKey = "Hats";
		
		// Setters
		public void Set_Hats()
		{
			// Edits made to the Hats list in place are not saved until this is called. It writes
			// the whole list.
			GDEDataManager.SetCustomList<GDEClothItemData>(_key, HatsKey, Hats);
		}

		
		// Save - serialize object to dictionary
		public override Dictionary<string, object> SaveToDict ()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Hats");
			dict.Merge(Hats.ToGDEDict(HatsKey));
			return dict;
		}
		public override void UpdateCustomItems (bool rebuildKeyList)
		{	
			// Registers each nested hat with the manager and recurses into it. A null list is
			// skipped.
			if (Hats != null) 
			{
				for (int i = 0; i < Hats.Count; i++) 
				{
					GDEDataManager.UpdateItem(Hats[i], rebuildKeyList);
					Hats[i].UpdateCustomItems(rebuildKeyList);
				}
			}
		}
		
		// Load - deserialize object from dictionary
		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if (dict == null) 
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetCustomList(HatsKey, out Hats);
			
			// Saved data is read last, so it wins over the dictionary's list.
			LoadFromSavedData(dataKey);
		}
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			Hats = GDEDataManager.GetCustomList<GDEClothItemData>(_key, HatsKey, Hats);
		}
		
		// Clone - duplicate an existing object
		public GDEHatsData ShallowClone ()
		{
			var cloneKey = System.Guid.NewGuid().ToString();
			var clone = new GDEHatsData(cloneKey);
			// Hats must not be null here. The new list holds the same item objects, so editing a
			// hat through the clone also changes this item's hat.
			clone.Hats = new List<GDEClothItemData>(Hats);
			clone.Set_Hats();
			return clone;
		}
		public GDEHatsData DeepClone ()
		{
			var clone = ShallowClone();
			// Replaces the shared list with a deep copy of each hat. A null source gives an empty
			// list.
			clone.Hats = new List<GDEClothItemData>();
			if (Hats != null)
			{
				foreach (var item in Hats)
				{
					clone.Hats.Add(item.DeepClone());
				}
			}
			clone.Set_Hats();
			return clone;
		}
		
		// Reset - sets the value(s) to default
		// On Success - WILL tell GDEDataManager to set a dirty flag so the changes will be saved to file
		public void Reset_Hats ()
		{
			GDEDataManager.ResetToDefault(_key, HatsKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetCustomList(HatsKey, out Hats);
			
			Hats = GDEDataManager.GetCustomList<GDEClothItemData>(_key, HatsKey, Hats); // gets default values
			// Also resets each hat in the list, so nested items return to their defaults, not only
			// the list itself.
			Hats.ForEach(x => x.ResetAll());
		}
		public void ResetAll ()
		{
			GDEDataManager.ResetToDefault(_key, HatsKey);
			Reset_Hats();
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict (_key, dict);
		}
	}
}
