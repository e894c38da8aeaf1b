/*
 * Wraps one OnBoarding item: a completion flag, an active-tutorial number and a list of nested
 * tutorial items. The two scalar properties forward changes to GDEDataManager as they are set. The
 * public tuts list does not, so list changes are pushed with Set_tuts. Loading, saving, cloning
 * and resetting follow the same dictionary-then-manager pattern as GDEGameDataData, and the list
 * is handled through the custom-list calls and by recursing into each tutorial item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
// GDE Schema: OnBoarding

#pragma warning disable 414 // disables some warnings related to unused items

using SimpleJSON;

namespace GameDataEditor
{
	// OnBoarding code interface
	public class GDEOnBoardingData : IGDEData
	{
		// Data members
		private bool _boadingCompleted;
		private int _activeTutorial;
		/// <summary>
		/// Public field with no setter: editing the list or its items makes no manager call, and
		/// within this class a list change reaches GDEDataManager only through Set_tuts.
		/// </summary>
		public List<GDETutorialData> tuts;
		
		// Properties
		public bool boadingCompleted
		{
			get { return _boadingCompleted; }
			set 
			{
				if (_boadingCompleted != value)
				{
					_boadingCompleted = value;
					GDEDataManager.SetBool(_key, boadingCompletedKey, _boadingCompleted);
				}
			}
		}
		public int activeTutorial
		{
			get { return _activeTutorial; }
			set 
			{
				if (_activeTutorial != value)
				{
					_activeTutorial = value;
					GDEDataManager.SetInt(_key, activeTutorialKey, _activeTutorial);
				}
			}
		}
		
		// Constructor
		public GDEOnBoardingData (string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		// Keys
		private static string boadingCompletedKey = "boadingCompleted";
		private static string activeTutorialKey = "activeTutorial";
		private static string tutsKey = "tuts";
		
		// Setters
		public void Set_tuts()
		{
			GDEDataManager.SetCustomList<GDETutorialData>(_key, tutsKey, tuts);
		}

		
		// Save - serialize object to dictionary
		public override Dictionary<string, object> SaveToDict ()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "OnBoarding");
			dict.Merge(boadingCompleted.ToGDEDict(boadingCompletedKey));
			dict.Merge(activeTutorial.ToGDEDict(activeTutorialKey));
			dict.Merge(tuts.ToGDEDict(tutsKey));
			return dict;
		}
		public override void UpdateCustomItems (bool rebuildKeyList)
		{	
			// A null list is skipped. Otherwise each tutorial is passed to
			// GDEDataManager.UpdateItem and then updates its own nested items, so the call
			// recurses through the whole tree.
			if (tuts != null) 
			{
				for (int i = 0; i < tuts.Count; i++) 
				{
					GDEDataManager.UpdateItem(tuts[i], rebuildKeyList);
					tuts[i].UpdateCustomItems(rebuildKeyList);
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
			dict.TryGetBool(boadingCompletedKey, out _boadingCompleted);
			dict.TryGetInt(activeTutorialKey, out _activeTutorial);
			dict.TryGetCustomList(tutsKey, out tuts);
			
			LoadFromSavedData(dataKey);
		}
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_boadingCompleted = GDEDataManager.GetBool(_key, boadingCompletedKey, _boadingCompleted);
			_activeTutorial = GDEDataManager.GetInt(_key, activeTutorialKey, _activeTutorial);
			tuts = GDEDataManager.GetCustomList<GDETutorialData>(_key, tutsKey, tuts);
		}
		
		// Clone - duplicate an existing object
		public GDEOnBoardingData ShallowClone ()
		{
			var cloneKey = System.Guid.NewGuid().ToString();
			var clone = new GDEOnBoardingData(cloneKey);
			clone.boadingCompleted = boadingCompleted;
			clone.activeTutorial = activeTutorial;
			// The new list holds the same tutorial objects as the source, so the shallow clone and
			// the source share elements; Set_tuts then hands the clone's list to the manager under
			// the clone's key.
			clone.tuts = new List<GDETutorialData>(tuts);
			clone.Set_tuts();
			return clone;
		}
		public GDEOnBoardingData DeepClone ()
		{
			var clone = ShallowClone();
			// The list shared by ShallowClone is replaced with a fresh one filled with DeepClone
			// of each tutorial. A null source list yields an empty list rather than null.
			clone.tuts = new List<GDETutorialData>();
			if (tuts != null)
			{
				foreach (var item in tuts)
				{
					clone.tuts.Add(item.DeepClone());
				}
			}
			clone.Set_tuts();
			return clone;
		}
		
		// Reset - sets the value(s) to default
		// On Success - WILL tell GDEDataManager to set a dirty flag so the changes will be saved to file
		public void Reset_boadingCompleted ()
		{
			GDEDataManager.ResetToDefault(_key, boadingCompletedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(boadingCompletedKey, out _boadingCompleted);
		}
		public void Reset_activeTutorial ()
		{
			GDEDataManager.ResetToDefault(_key, activeTutorialKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(activeTutorialKey, out _activeTutorial);
		}
		public void Reset_tuts ()
		{
			GDEDataManager.ResetToDefault(_key, tutsKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetCustomList(tutsKey, out tuts);
			
			// After the dictionary read, the manager's list replaces it. Each tutorial then resets
			// all of its own fields, so resetting tuts resets the nested items too.
			tuts = GDEDataManager.GetCustomList<GDETutorialData>(_key, tutsKey, tuts); // gets default values
			tuts.ForEach(x => x.ResetAll());
		}
		public void ResetAll ()
		{
			GDEDataManager.ResetToDefault(_key, activeTutorialKey);
			GDEDataManager.ResetToDefault(_key, boadingCompletedKey);
			GDEDataManager.ResetToDefault(_key, tutsKey);
			// tutsKey is reset twice: once directly above and again inside Reset_tuts, which also
			// resets every tutorial item before the whole object is reloaded.
			Reset_tuts();
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict (_key, dict);
		}
	}
}
