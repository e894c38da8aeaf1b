/*
 * Holds one Ability item's reload time and unlocked flag under its key. Values are read from a
 * dictionary first and then from GDEDataManager's saved data, and each property writes through
 * GDEDataManager whenever its value changes. SaveToDict turns the item into a dictionary tagged
 * with the Ability schema.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
// GDE Schema: Ability

#pragma warning disable 414 // disables some warnings related to unused items

using SimpleJSON;

namespace GameDataEditor
{
	// Ability code interface
	public class GDEAbilityData : IGDEData
	{
		// Data members
		private float _reloadTime;
		private bool _isUnlocked;
		
		// Properties
		public float reloadTime
		{
			get { return _reloadTime; }
			set 
			{
				// The comparison skips the SetFloat call when nothing changes: setting reloadTime
				// to 1.5 over 1.5 stores nothing.
				if (_reloadTime != value)
				{
					_reloadTime = value;
					GDEDataManager.SetFloat(_key, reloadTimeKey, _reloadTime);
				}
			}
		}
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
		
		// Constructor
		public GDEAbilityData (string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		// Keys
		private static string reloadTimeKey = "reloadTime";
		private static string isUnlockedKey = "isUnlocked";
		
		// Save - serialize object to dictionary
		public override Dictionary<string, object> SaveToDict ()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Ability");
			dict.Merge(reloadTime.ToGDEDict(reloadTimeKey));
			dict.Merge(isUnlocked.ToGDEDict(isUnlockedKey));
			return dict;
		}
		public override void UpdateCustomItems (bool rebuildKeyList)
		{	

		}
		
		// Load - deserialize object from dictionary
		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// With no dictionary, the fields keep their current values going into the saved-data
			// read.
			if (dict == null) 
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// These out reads fill the backing fields directly, bypassing the setters, so loading
			// stores nothing back.
			dict.TryGetFloat(reloadTimeKey, out _reloadTime);
			dict.TryGetBool(isUnlockedKey, out _isUnlocked);
			
			LoadFromSavedData(dataKey);
		}
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each getter receives the field's value read just before, and the field takes
			// whatever the getter returns.
			_reloadTime = GDEDataManager.GetFloat(_key, reloadTimeKey, _reloadTime);
			_isUnlocked = GDEDataManager.GetBool(_key, isUnlockedKey, _isUnlocked);
		}
	}
}
