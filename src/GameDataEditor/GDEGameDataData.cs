/*
 * Declares the item-key strings for the game data, and a typed wrapper for one GameData item
 * holding flags, scores, progress counters and a last-seen date string. Each property setter
 * forwards a changed value to GDEDataManager under the item's _key and a per-field key string.
 * LoadFromDict fills the backing fields from a data dictionary and then overlays them with what
 * GDEDataManager returns through LoadFromSavedData. SaveToDict goes the other way. The base
 * constructor runs this load, so an item is filled as soon as it is built. Reset methods ask the
 * manager to restore defaults and then re-read fields, and clones get a fresh GUID key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
// GDE Schema: GameData

#pragma warning disable 414 // disables some warnings related to unused items

using SimpleJSON;

namespace GameDataEditor
{
	// GameData key list accessor
	public class GDEItemKeys
	{
		/// <summary>
		/// Each field name pairs a schema-like prefix with an item key, and its value is the bare
		/// item key, e.g. ClothItem_Hat1 holds "Hat1" and Tutorial_Tut22_noAmmo holds
		/// "Tut22_noAmmo".
		/// </summary>
		public static string PlayerOutfit_OutfitData = "OutfitData";
		public static string Ability_AbilityCatch = "AbilityCatch";
		public static string Ability_AbilityCollect1 = "AbilityCollect1";
		public static string Ability_AbilityFart = "AbilityFart";
		public static string Ability_AbilityShoot = "AbilityShoot";
		public static string Pet_PetData = "PetData";
		public static string GameData_GameData = "GameData";
		public static string ClothItem_Hat1 = "Hat1";
		public static string ClothItem_Hat2 = "Hat2";
		public static string ClothItem_Hat3 = "Hat3";
		public static string ClothItem_Head1 = "Head1";
		public static string ClothItem_Head2 = "Head2";
		public static string ClothItem_Head3 = "Head3";
		public static string ClothItem_Body1 = "Body1";
		public static string ClothItem_Body2 = "Body2";
		public static string ClothItem_Body3 = "Body3";
		public static string ClothItem_Pants1 = "Pants1";
		public static string ClothItem_Pants2 = "Pants2";
		public static string ClothItem_Pants3 = "Pants3";
		public static string ClothItem_Hat4 = "Hat4";
		public static string ClothItem_Hat5 = "Hat5";
		public static string ClothItem_Hat6 = "Hat6";
		public static string ClothItem_Head4 = "Head4";
		public static string ClothItem_Head5 = "Head5";
		public static string ClothItem_Head6 = "Head6";
		public static string ClothItem_Body4 = "Body4";
		public static string ClothItem_Body5 = "Body5";
		public static string ClothItem_Body6 = "Body6";
		public static string ClothItem_Pants4 = "Pants4";
		public static string ClothItem_Pants5 = "Pants5";
		public static string ClothItem_Pants6 = "Pants6";
		public static string ClothItem_Hat7 = "Hat7";
		public static string ClothItem_Hat8 = "Hat8";
		public static string ClothItem_Hat9 = "Hat9";
		public static string ClothItem_Head7 = "Head7";
		public static string ClothItem_Body7 = "Body7";
		public static string ClothItem_Pants7 = "Pants7";
		public static string ClothCategory_Hats = "Hats";
		public static string ClothCategory_Heads = "Heads";
		public static string ClothCategory_Body = "Body";
		public static string ClothCategory_Pants = "Pants";
		public static string OnBoarding_Tutorials = "Tutorials";
		public static string Tutorial_Tut1 = "Tut1";
		public static string Tutorial_Tut2 = "Tut2";
		public static string Tutorial_Tut3 = "Tut3";
		public static string Tutorial_Tut4 = "Tut4";
		public static string Tutorial_Tut5 = "Tut5";
		public static string Tutorial_Tut6 = "Tut6";
		public static string Tutorial_Tut7 = "Tut7";
		public static string Tutorial_Tut8 = "Tut8";
		public static string Tutorial_Tut9 = "Tut9";
		public static string Tutorial_Tut10 = "Tut10";
		public static string Tutorial_Tut11 = "Tut11";
		public static string Tutorial_Tut12 = "Tut12";
		public static string Tutorial_Tut13 = "Tut13";
		public static string Tutorial_Tut14 = "Tut14";
		public static string Tutorial_Tut15 = "Tut15";
		public static string Tutorial_Tut16 = "Tut16";
		public static string Tutorial_Tut17 = "Tut17";
		public static string Tutorial_Tut18 = "Tut18";
		public static string Tutorial_Tut19 = "Tut19";
		public static string Tutorial_Tut20 = "Tut20";
		public static string Tutorial_Tut21 = "Tut21";
		public static string Tutorial_Tut22_noAmmo = "Tut22_noAmmo";
		public static string Tutorial_Tut23_abilityCharged = "Tut23_abilityCharged";
	}

	// GameData code interface
	public class GDEGameDataData : IGDEData
	{
		// Data members
		private bool _level2unlocked;
		private bool _level3unlocked;
		private bool _musicOn;
		private bool _sfxOn;
		private bool _isNewDay;
		private int _gold;
		private int _highscore;
		private int _highscore2;
		private int _highscore3;
		private int _currentLevel;
		private int _currentCardPackCost;
		private int _newLevelUnlocked;
		/// <summary>
		/// Held as a plain string: nothing in this class parses or checks its format; it is only
		/// stored, compared and passed through.
		/// </summary>
		private string _dateLastSeen;
		
		// Properties
		public bool level2unlocked
		{
			get { return _level2unlocked; }
			set 
			{
				// The setter skips the manager call when the value is unchanged, so assigning the
				// same value twice causes at most one write. The backing field is updated first,
				// then passed to GDEDataManager.SetBool under this item's _key and the field key.
				// Every property below follows this pattern.
				if (_level2unlocked != value)
				{
					_level2unlocked = value;
					GDEDataManager.SetBool(_key, level2unlockedKey, _level2unlocked);
				}
			}
		}
		public bool level3unlocked
		{
			get { return _level3unlocked; }
			set 
			{
				if (_level3unlocked != value)
				{
					_level3unlocked = value;
					GDEDataManager.SetBool(_key, level3unlockedKey, _level3unlocked);
				}
			}
		}
		public bool musicOn
		{
			get { return _musicOn; }
			set 
			{
				if (_musicOn != value)
				{
					_musicOn = value;
					GDEDataManager.SetBool(_key, musicOnKey, _musicOn);
				}
			}
		}
		public bool sfxOn
		{
			get { return _sfxOn; }
			set 
			{
				if (_sfxOn != value)
				{
					_sfxOn = value;
					GDEDataManager.SetBool(_key, sfxOnKey, _sfxOn);
				}
			}
		}
		public bool isNewDay
		{
			get { return _isNewDay; }
			set 
			{
				if (_isNewDay != value)
				{
					_isNewDay = value;
					GDEDataManager.SetBool(_key, isNewDayKey, _isNewDay);
				}
			}
		}
		public int gold
		{
			get { return _gold; }
			set 
			{
				if (_gold != value)
				{
					_gold = value;
					GDEDataManager.SetInt(_key, goldKey, _gold);
				}
			}
		}
		public int highscore
		{
			get { return _highscore; }
			set 
			{
				if (_highscore != value)
				{
					_highscore = value;
					GDEDataManager.SetInt(_key, highscoreKey, _highscore);
				}
			}
		}
		public int highscore2
		{
			get { return _highscore2; }
			set 
			{
				if (_highscore2 != value)
				{
					_highscore2 = value;
					GDEDataManager.SetInt(_key, highscore2Key, _highscore2);
				}
			}
		}
		public int highscore3
		{
			get { return _highscore3; }
			set 
			{
				if (_highscore3 != value)
				{
					_highscore3 = value;
					GDEDataManager.SetInt(_key, highscore3Key, _highscore3);
				}
			}
		}
		public int currentLevel
		{
			get { return _currentLevel; }
			set 
			{
				if (_currentLevel != value)
				{
					_currentLevel = value;
					GDEDataManager.SetInt(_key, currentLevelKey, _currentLevel);
				}
			}
		}
		public int currentCardPackCost
		{
			get { return _currentCardPackCost; }
			set 
			{
				if (_currentCardPackCost != value)
				{
					_currentCardPackCost = value;
					GDEDataManager.SetInt(_key, currentCardPackCostKey, _currentCardPackCost);
				}
			}
		}
		public int newLevelUnlocked
		{
			get { return _newLevelUnlocked; }
			set 
			{
				if (_newLevelUnlocked != value)
				{
					_newLevelUnlocked = value;
					GDEDataManager.SetInt(_key, newLevelUnlockedKey, _newLevelUnlocked);
				}
			}
		}
		public string dateLastSeen
		{
			get { return _dateLastSeen; }
			set 
			{
				// String != compares contents, so assigning an equal but separate string does not
				// trigger SetString, while going from null to any string, or back to null, does.
				if (_dateLastSeen != value)
				{
					_dateLastSeen = value;
					GDEDataManager.SetString(_key, dateLastSeenKey, _dateLastSeen);
				}
			}
		}
		
		// Constructor
		public GDEGameDataData (string key) : base(key)
		{
			// This runs after the IGDEData constructor, which has already filled every field
			// through the overridden LoadFromDict, so registration under SchemaName() and the key
			// happens on an already-loaded item.
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		// Keys
		private static string level2unlockedKey = "level2unlocked";
		private static string level3unlockedKey = "level3unlocked";
		private static string musicOnKey = "musicOn";
		private static string sfxOnKey = "sfxOn";
		private static string isNewDayKey = "isNewDay";
		private static string goldKey = "gold";
		private static string highscoreKey = "highscore";
		private static string highscore2Key = "highscore2";
		private static string highscore3Key = "highscore3";
		private static string currentLevelKey = "currentLevel";
		private static string currentCardPackCostKey = "currentCardPackCost";
		private static string newLevelUnlockedKey = "newLevelUnlocked";
		private static string dateLastSeenKey = "dateLastSeen";
		
		// Save - serialize object to dictionary
		public override Dictionary<string, object> SaveToDict ()
		{
			var dict = new Dictionary<string, object> ();
			// The _gdeSchema entry tags the dictionary with the schema name "GameData", matching
			// the schema this class wraps.
			dict.Add ("_gdeSchema", "GameData");
			// Each field is read through its public getter, which returns the backing field with
			// no manager call, turned into a dictionary by ToGDEDict with its key, and merged in.
			dict.Merge(level2unlocked.ToGDEDict(level2unlockedKey));
			dict.Merge(level3unlocked.ToGDEDict(level3unlockedKey));
			dict.Merge(musicOn.ToGDEDict(musicOnKey));
			dict.Merge(sfxOn.ToGDEDict(sfxOnKey));
			dict.Merge(isNewDay.ToGDEDict(isNewDayKey));
			dict.Merge(gold.ToGDEDict(goldKey));
			dict.Merge(highscore.ToGDEDict(highscoreKey));
			dict.Merge(highscore2.ToGDEDict(highscore2Key));
			dict.Merge(highscore3.ToGDEDict(highscore3Key));
			dict.Merge(currentLevel.ToGDEDict(currentLevelKey));
			dict.Merge(currentCardPackCost.ToGDEDict(currentCardPackCostKey));
			dict.Merge(newLevelUnlocked.ToGDEDict(newLevelUnlockedKey));
			dict.Merge(dateLastSeen.ToGDEDict(dateLastSeenKey));
			return dict;
		}
		/// <summary>
		/// GameData holds no lists of other items, so unlike the list-holding schemas there are no
		/// nested items to pass to GDEDataManager.UpdateItem, and the body stays empty.
		/// </summary>
		public override void UpdateCustomItems (bool rebuildKeyList)
		{	

		}
		
		// Load - deserialize object from dictionary
		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// With a null dictionary only the manager read runs, and each field's value from
			// before the call is what gets passed to it; on a fresh object that is false, 0 or
			// null.
			if (dict == null) 
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// TryGet* writes straight into the backing fields and bypasses the setters, so loading
			// makes no SetBool, SetInt or SetString calls back into the manager.
			dict.TryGetBool(level2unlockedKey, out _level2unlocked);
			dict.TryGetBool(level3unlockedKey, out _level3unlocked);
			dict.TryGetBool(musicOnKey, out _musicOn);
			dict.TryGetBool(sfxOnKey, out _sfxOn);
			dict.TryGetBool(isNewDayKey, out _isNewDay);
			dict.TryGetInt(goldKey, out _gold);
			dict.TryGetInt(highscoreKey, out _highscore);
			dict.TryGetInt(highscore2Key, out _highscore2);
			dict.TryGetInt(highscore3Key, out _highscore3);
			dict.TryGetInt(currentLevelKey, out _currentLevel);
			dict.TryGetInt(currentCardPackCostKey, out _currentCardPackCost);
			dict.TryGetInt(newLevelUnlockedKey, out _newLevelUnlocked);
			dict.TryGetString(dateLastSeenKey, out _dateLastSeen);
			
			// The dictionary is read first and the manager second; reversing them would let the
			// dictionary overwrite whatever LoadFromSavedData returned.
			LoadFromSavedData(dataKey);
		}
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each Get call receives the field's current value (from the dictionary, or from
			// before the load) as its last argument and assigns the result back to the field.
			_level2unlocked = GDEDataManager.GetBool(_key, level2unlockedKey, _level2unlocked);
			_level3unlocked = GDEDataManager.GetBool(_key, level3unlockedKey, _level3unlocked);
			_musicOn = GDEDataManager.GetBool(_key, musicOnKey, _musicOn);
			_sfxOn = GDEDataManager.GetBool(_key, sfxOnKey, _sfxOn);
			_isNewDay = GDEDataManager.GetBool(_key, isNewDayKey, _isNewDay);
			_gold = GDEDataManager.GetInt(_key, goldKey, _gold);
			_highscore = GDEDataManager.GetInt(_key, highscoreKey, _highscore);
			_highscore2 = GDEDataManager.GetInt(_key, highscore2Key, _highscore2);
			_highscore3 = GDEDataManager.GetInt(_key, highscore3Key, _highscore3);
			_currentLevel = GDEDataManager.GetInt(_key, currentLevelKey, _currentLevel);
			_currentCardPackCost = GDEDataManager.GetInt(_key, currentCardPackCostKey, _currentCardPackCost);
			_newLevelUnlocked = GDEDataManager.GetInt(_key, newLevelUnlockedKey, _newLevelUnlocked);
			_dateLastSeen = GDEDataManager.GetString(_key, dateLastSeenKey, _dateLastSeen);
		}
		
		// Clone - duplicate an existing object
		public GDEGameDataData ShallowClone ()
		{
			// A new GUID gives the clone its own key. The constructor then loads that key, so the
			// clone starts from whatever that load yields before the copies below.
			var cloneKey = System.Guid.NewGuid().ToString();
			var clone = new GDEGameDataData(cloneKey);
			// Copies go through the setters, so only fields that differ from what the clone just
			// loaded reach GDEDataManager. For example, if the source's gold is 0 and the clone
			// loaded 0, SetInt is not called for gold.
			clone.level2unlocked = level2unlocked;
			clone.level3unlocked = level3unlocked;
			clone.musicOn = musicOn;
			clone.sfxOn = sfxOn;
			clone.isNewDay = isNewDay;
			clone.gold = gold;
			clone.highscore = highscore;
			clone.highscore2 = highscore2;
			clone.highscore3 = highscore3;
			clone.currentLevel = currentLevel;
			clone.currentCardPackCost = currentCardPackCost;
			clone.newLevelUnlocked = newLevelUnlocked;
			clone.dateLastSeen = dateLastSeen;
			return clone;
		}
		public GDEGameDataData DeepClone ()
		{
			// All fields are bools, ints or one string, with no nested items, so the shallow copy
			// leaves nothing mutable shared and is returned unchanged.
			var clone = ShallowClone();
			return clone;
		}
		
		// Reset - sets the value(s) to default
		// On Success - WILL tell GDEDataManager to set a dirty flag so the changes will be saved to file
		public void Reset_level2unlocked ()
		{
			// Order matters: the Get and TryGetBool below read the entry only after ResetToDefault
			// has run. Unlike LoadFromDict, the field is refilled from the dictionary alone with
			// no LoadFromSavedData pass. Every Reset_ method below works the same way.
			GDEDataManager.ResetToDefault(_key, level2unlockedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// Writing into the backing field bypasses the setter, so the re-read value is not sent
			// back through SetBool.
			dict.TryGetBool(level2unlockedKey, out _level2unlocked);
		}
		public void Reset_level3unlocked ()
		{
			GDEDataManager.ResetToDefault(_key, level3unlockedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(level3unlockedKey, out _level3unlocked);
		}
		public void Reset_musicOn ()
		{
			GDEDataManager.ResetToDefault(_key, musicOnKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(musicOnKey, out _musicOn);
		}
		public void Reset_sfxOn ()
		{
			GDEDataManager.ResetToDefault(_key, sfxOnKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(sfxOnKey, out _sfxOn);
		}
		public void Reset_isNewDay ()
		{
			GDEDataManager.ResetToDefault(_key, isNewDayKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isNewDayKey, out _isNewDay);
		}
		public void Reset_gold ()
		{
			GDEDataManager.ResetToDefault(_key, goldKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(goldKey, out _gold);
		}
		public void Reset_highscore ()
		{
			GDEDataManager.ResetToDefault(_key, highscoreKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(highscoreKey, out _highscore);
		}
		public void Reset_highscore2 ()
		{
			GDEDataManager.ResetToDefault(_key, highscore2Key);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(highscore2Key, out _highscore2);
		}
		public void Reset_highscore3 ()
		{
			GDEDataManager.ResetToDefault(_key, highscore3Key);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(highscore3Key, out _highscore3);
		}
		public void Reset_currentLevel ()
		{
			GDEDataManager.ResetToDefault(_key, currentLevelKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(currentLevelKey, out _currentLevel);
		}
		public void Reset_currentCardPackCost ()
		{
			GDEDataManager.ResetToDefault(_key, currentCardPackCostKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(currentCardPackCostKey, out _currentCardPackCost);
		}
		public void Reset_newLevelUnlocked ()
		{
			GDEDataManager.ResetToDefault(_key, newLevelUnlockedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(newLevelUnlockedKey, out _newLevelUnlocked);
		}
		public void Reset_dateLastSeen ()
		{
			GDEDataManager.ResetToDefault(_key, dateLastSeenKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(dateLastSeenKey, out _dateLastSeen);
		}
		public void ResetAll ()
		{
			// Resets all 13 field keys, one call each and in a different order from the
			// declarations; only after the last one does the single reload below read the data.
			GDEDataManager.ResetToDefault(_key, goldKey);
			GDEDataManager.ResetToDefault(_key, highscoreKey);
			GDEDataManager.ResetToDefault(_key, highscore2Key);
			GDEDataManager.ResetToDefault(_key, highscore3Key);
			GDEDataManager.ResetToDefault(_key, level2unlockedKey);
			GDEDataManager.ResetToDefault(_key, level3unlockedKey);
			GDEDataManager.ResetToDefault(_key, currentLevelKey);
			GDEDataManager.ResetToDefault(_key, musicOnKey);
			GDEDataManager.ResetToDefault(_key, sfxOnKey);
			GDEDataManager.ResetToDefault(_key, dateLastSeenKey);
			GDEDataManager.ResetToDefault(_key, isNewDayKey);
			GDEDataManager.ResetToDefault(_key, currentCardPackCostKey);
			GDEDataManager.ResetToDefault(_key, newLevelUnlockedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// Unlike the single-field resets, this reload goes through LoadFromDict, which reads
			// the dictionary and then the manager's values, so every field is refreshed from both
			// sources.
			LoadFromDict (_key, dict);
		}
	}
}
