/*
 * Holds the player's outfit as four integers (hat, head, body and pants) under one key. Each
 * property writes through GDEDataManager only when its value changes. SaveToDict builds a
 * dictionary of all four tagged with the PlayerOutfit schema. Loading takes dictionary values
 * first and then whatever GDEDataManager returns for each.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
// GDE Schema: PlayerOutfit

#pragma warning disable 414 // disables some warnings related to unused items

using SimpleJSON;

namespace GameDataEditor
{
	// PlayerOutfit code interface
	public class GDEPlayerOutfitData : IGDEData
	{
		// Data members
		private int _hat;
		private int _head;
		private int _body;
		private int _pants;
		
		// Properties
		public int hat
		{
			get { return _hat; }
			set 
			{
				// Reassigning the same number, such as hat 2 over 2, makes no SetInt call.
				if (_hat != value)
				{
					_hat = value;
					GDEDataManager.SetInt(_key, hatKey, _hat);
				}
			}
		}
		public int head
		{
			get { return _head; }
			set 
			{
				if (_head != value)
				{
					_head = value;
					GDEDataManager.SetInt(_key, headKey, _head);
				}
			}
		}
		public int body
		{
			get { return _body; }
			set 
			{
				if (_body != value)
				{
					_body = value;
					GDEDataManager.SetInt(_key, bodyKey, _body);
				}
			}
		}
		public int pants
		{
			get { return _pants; }
			set 
			{
				if (_pants != value)
				{
					_pants = value;
					GDEDataManager.SetInt(_key, pantsKey, _pants);
				}
			}
		}
		
		// Constructor
		public GDEPlayerOutfitData (string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		// Keys
		private static string hatKey = "hat";
		private static string headKey = "head";
		private static string bodyKey = "body";
		private static string pantsKey = "pants";
		
		// Save - serialize object to dictionary
		public override Dictionary<string, object> SaveToDict ()
		{
			var dict = new Dictionary<string, object> ();
			// The _gdeSchema entry tags the dictionary with this item's schema name beside the
			// four values.
			dict.Add ("_gdeSchema", "PlayerOutfit");
			dict.Merge(hat.ToGDEDict(hatKey));
			dict.Merge(head.ToGDEDict(headKey));
			dict.Merge(body.ToGDEDict(bodyKey));
			dict.Merge(pants.ToGDEDict(pantsKey));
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
			// These out reads fill the backing fields directly, skipping the setters, so loading
			// stores nothing back.
			dict.TryGetInt(hatKey, out _hat);
			dict.TryGetInt(headKey, out _head);
			dict.TryGetInt(bodyKey, out _body);
			dict.TryGetInt(pantsKey, out _pants);
			
			LoadFromSavedData(dataKey);
		}
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each getter receives the field's value read above, and the field takes the result.
			_hat = GDEDataManager.GetInt(_key, hatKey, _hat);
			_head = GDEDataManager.GetInt(_key, headKey, _head);
			_body = GDEDataManager.GetInt(_key, bodyKey, _body);
			_pants = GDEDataManager.GetInt(_key, pantsKey, _pants);
		}
	}
}
