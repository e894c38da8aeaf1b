using UnityEngine;
using System;
using System.Collections.Generic;
// GDE Schema: Tutorial

#pragma warning disable 414 // disables some warnings related to unused items

using SimpleJSON;

namespace GameDataEditor
{
	// Tutorial code interface
	public class GDETutorialData : IGDEData
	{
		// Data members
		private bool _done;
		
		// Properties
		public bool done
		{
			get { return _done; }
			set 
			{
				if (_done != value)
				{
					_done = value;
					GDEDataManager.SetBool(_key, doneKey, _done);
				}
			}
		}
		
		// Constructor
		public GDETutorialData (string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		// Keys
		private static string doneKey = "done";
		
		// Save - serialize object to dictionary
		public override Dictionary<string, object> SaveToDict ()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Tutorial");
			dict.Merge(done.ToGDEDict(doneKey));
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
			dict.TryGetBool(doneKey, out _done);
			
			LoadFromSavedData(dataKey);
		}
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_done = GDEDataManager.GetBool(_key, doneKey, _done);
		}
		
		// Clone - duplicate an existing object
		public GDETutorialData ShallowClone ()
		{
			var cloneKey = System.Guid.NewGuid().ToString();
			var clone = new GDETutorialData(cloneKey);
			clone.done = done;
			return clone;
		}
		public GDETutorialData DeepClone ()
		{
			var clone = ShallowClone();
			return clone;
		}
		
		// Reset - sets the value(s) to default
		// On Success - WILL tell GDEDataManager to set a dirty flag so the changes will be saved to file
		public void ResetAll ()
		{
			GDEDataManager.ResetToDefault(_key, doneKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict (_key, dict);
		}
	}
}
