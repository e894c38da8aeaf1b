using UnityEngine;
using System;
using System.Collections.Generic;
// GDE Schema: ClothCategory

#pragma warning disable 414 // disables some warnings related to unused items

using SimpleJSON;

namespace GameDataEditor
{
	// ClothCategory code interface
	public class GDEClothCategoryData : IGDEData
	{
		// Data members
		/// <summary>
		/// The category's cloth items in number order. A change to an item is saved through the
		/// item's own properties.
		/// </summary>
		public List<GDEClothItemData> ClothList;
		
		// Constructor
		public GDEClothCategoryData (string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		// Keys
		private static string ClothListKey = "ClothList";
		
		// Save - serialize object to dictionary
		public override Dictionary<string, object> SaveToDict ()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "ClothCategory");
			dict.Merge(ClothList.ToGDEDict(ClothListKey));
			return dict;
		}
		public override void UpdateCustomItems (bool rebuildKeyList)
		{	
			if (ClothList != null) 
			{
				for (int i = 0; i < ClothList.Count; i++) 
				{
					GDEDataManager.UpdateItem(ClothList[i], rebuildKeyList);
					ClothList[i].UpdateCustomItems(rebuildKeyList);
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
			dict.TryGetCustomList(ClothListKey, out ClothList);
			
			LoadFromSavedData(dataKey);
		}
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			ClothList = GDEDataManager.GetCustomList<GDEClothItemData>(_key, ClothListKey, ClothList);
		}
	}
}
