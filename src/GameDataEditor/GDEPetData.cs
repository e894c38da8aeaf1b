/*
 * Holds a pet's level, skin number, breed, name and owner, plus two bool lists for skins, all
 * under one key. The scalar properties write through GDEDataManager when their value changes. The
 * lists are written only as wholes, by Set_unlockedSkins and Set_newSkins. Loading reads a
 * dictionary first, then replaces each field with what GDEDataManager returns for it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
// GDE Schema: Pet

#pragma warning disable 414 // disables some warnings related to unused items

using SimpleJSON;

namespace GameDataEditor
{
	// Pet code interface
	public class GDEPetData : IGDEData
	{
		// Data members
		private int _level;
		private int _petSkin;
		private string _breed;
		private string _name;
		private string _owner;
		/// <summary>
		/// Edits made to unlockedSkins and newSkins in place are saved only by their Set_ methods,
		/// which write the whole list.
		/// </summary>
		public List<bool> unlockedSkins;
		public List<bool> newSkins;
		
		// Properties
		public int level
		{
			get { return _level; }
			set 
			{
				// Equal values are not stored again: setting level 3 over 3 makes no SetInt call.
				if (_level != value)
				{
					_level = value;
					GDEDataManager.SetInt(_key, levelKey, _level);
				}
			}
		}
		public int petSkin
		{
			get { return _petSkin; }
			set 
			{
				if (_petSkin != value)
				{
					_petSkin = value;
					GDEDataManager.SetInt(_key, petSkinKey, _petSkin);
				}
			}
		}
		public string breed
		{
			get { return _breed; }
			set 
			{
				if (_breed != value)
				{
					_breed = value;
					GDEDataManager.SetString(_key, breedKey, _breed);
				}
			}
		}
		public string name
		{
			get { return _name; }
			set 
			{
				if (_name != value)
				{
					_name = value;
					GDEDataManager.SetString(_key, nameKey, _name);
				}
			}
		}
		public string owner
		{
			get { return _owner; }
			set 
			{
				if (_owner != value)
				{
					_owner = value;
					GDEDataManager.SetString(_key, ownerKey, _owner);
				}
			}
		}
		
		// Constructor
		public GDEPetData (string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		// Keys
		private static string levelKey = "level";
		private static string petSkinKey = "petSkin";
		private static string breedKey = "breed";
		private static string nameKey = "name";
		private static string ownerKey = "owner";
		private static string unlockedSkinsKey = "unlockedSkins";
		private static string newSkinsKey = "newSkins";
		
		// Setters
		public void Set_unlockedSkins()
		{
			// The whole list goes to SetBoolList, so a change to one skin's entry is saved by
			// writing every entry.
			GDEDataManager.SetBoolList(_key, unlockedSkinsKey, unlockedSkins);
		}
		public void Set_newSkins()
		{
			GDEDataManager.SetBoolList(_key, newSkinsKey, newSkins);
		}

		
		// Save - serialize object to dictionary
		public override Dictionary<string, object> SaveToDict ()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Pet");
			dict.Merge(level.ToGDEDict(levelKey));
			dict.Merge(petSkin.ToGDEDict(petSkinKey));
			dict.Merge(breed.ToGDEDict(breedKey));
			dict.Merge(name.ToGDEDict(nameKey));
			dict.Merge(owner.ToGDEDict(ownerKey));
			// The lists are merged as they stand, including in-place edits not yet sent through
			// the Set_ methods.
			dict.Merge(unlockedSkins.ToGDEDict(unlockedSkinsKey));
			dict.Merge(newSkins.ToGDEDict(newSkinsKey));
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
			// Scalar fields come straight from the dictionary here, bypassing the setters, so
			// nothing is written back during a load.
			dict.TryGetInt(levelKey, out _level);
			dict.TryGetInt(petSkinKey, out _petSkin);
			dict.TryGetString(breedKey, out _breed);
			dict.TryGetString(nameKey, out _name);
			dict.TryGetString(ownerKey, out _owner);
			// The list fields are reassigned on load, so a reference taken to an earlier list may
			// not be the list the field holds afterwards.
			dict.TryGetBoolList(unlockedSkinsKey, out unlockedSkins);
			dict.TryGetBoolList(newSkinsKey, out newSkins);
			
			LoadFromSavedData(dataKey);
		}
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_level = GDEDataManager.GetInt(_key, levelKey, _level);
			_petSkin = GDEDataManager.GetInt(_key, petSkinKey, _petSkin);
			_breed = GDEDataManager.GetString(_key, breedKey, _breed);
			_name = GDEDataManager.GetString(_key, nameKey, _name);
			_owner = GDEDataManager.GetString(_key, ownerKey, _owner);
			// Each GetBoolList call receives the list read from the dictionary, and its result
			// becomes the field.
			unlockedSkins = GDEDataManager.GetBoolList(_key, unlockedSkinsKey, unlockedSkins);
			newSkins = GDEDataManager.GetBoolList(_key, newSkinsKey, newSkins);
		}
	}
}
