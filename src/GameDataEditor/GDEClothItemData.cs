/*
 * Holds one cloth item's unlocked flag, new flag and product ID under its key. It loads them from
 * a dictionary and then from GDEDataManager, and writes each changed property through
 * GDEDataManager at once. Clones get a fresh GUID key and copy values through the setters.
 * ResetAll resets the stored values and reloads the fields from them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
// GDE Schema: ClothItem

#pragma warning disable 414 // disables some warnings related to unused items

using SimpleJSON;

namespace GameDataEditor
{
	// ClothItem code interface
	public class GDEClothItemData : IGDEData
	{
		// Data members
		private bool _isUnlocked;
		private bool _isNew;
		private string _productID;
		
		// Properties
		public bool isUnlocked
		{
			get { return _isUnlocked; }
			set 
			{
				if (_isUnlocked != value)
				{
					_isUnlocked = value;
					GDEDataManager.SetBool(_key, isUnlockedKey, _isUnlocked);
				}
			}
		}
		public bool isNew
		{
			get { return _isNew; }
			set 
			{
				if (_isNew != value)
				{
					_isNew = value;
					GDEDataManager.SetBool(_key, isNewKey, _isNew);
				}
			}
		}
		public string productID
		{
			get { return _productID; }
			set 
			{
				// String != compares contents, so assigning an equal string held in another
				// instance makes no SetString call.
				if (_productID != value)
				{
					_productID = value;
					GDEDataManager.SetString(_key, productIDKey, _productID);
				}
			}
		}
		
		// Constructor
		public GDEClothItemData (string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		// Keys
		private static string isUnlockedKey = "isUnlocked";
		private static string isNewKey = "isNew";
		private static string productIDKey = "productID";
		
		// Save - serialize object to dictionary
		public override Dictionary<string, object> SaveToDict ()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "ClothItem");
			dict.Merge(isUnlocked.ToGDEDict(isUnlockedKey));
			dict.Merge(isNew.ToGDEDict(isNewKey));
			dict.Merge(productID.ToGDEDict(productIDKey));
			return dict;
		}
		public override void UpdateCustomItems (bool rebuildKeyList)
		{	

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
			// Dictionary values come first. LoadFromSavedData then passes each one to the matching
			// GDEDataManager getter and keeps its result.
			dict.TryGetBool(isUnlockedKey, out _isUnlocked);
			dict.TryGetBool(isNewKey, out _isNew);
			dict.TryGetString(productIDKey, out _productID);
			
			LoadFromSavedData(dataKey);
		}
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_isUnlocked = GDEDataManager.GetBool(_key, isUnlockedKey, _isUnlocked);
			_isNew = GDEDataManager.GetBool(_key, isNewKey, _isNew);
			_productID = GDEDataManager.GetString(_key, productIDKey, _productID);
		}
		
		// Clone - duplicate an existing object
		public GDEClothItemData ShallowClone ()
		{
			// The new GUID key keeps the clone apart from this item, and the constructor registers
			// it.
			var cloneKey = System.Guid.NewGuid().ToString();
			var clone = new GDEClothItemData(cloneKey);
			// Copying goes through the setters, which store only values that differ from the fresh
			// clone's defaults: a false isUnlocked or a null productID writes nothing.
			clone.isUnlocked = isUnlocked;
			clone.isNew = isNew;
			clone.productID = productID;
			return clone;
		}
		public GDEClothItemData DeepClone ()
		{
			// With no list fields, a deep clone is the same as a shallow one.
			var clone = ShallowClone();
			return clone;
		}
		
		// Reset - sets the value(s) to default
		// On Success - WILL tell GDEDataManager to set a dirty flag so the changes will be saved to file
		public void ResetAll ()
		{
			GDEDataManager.ResetToDefault(_key, isUnlockedKey);
			GDEDataManager.ResetToDefault(_key, isNewKey);
			GDEDataManager.ResetToDefault(_key, productIDKey);
			Dictionary<string, object> dict;
			// The item's dictionary is fetched after the resets and passed to LoadFromDict. If it
			// comes back null, LoadFromDict falls back to LoadFromSavedData alone.
			GDEDataManager.Get(_key, out dict);
			LoadFromDict (_key, dict);
		}
	}
}
