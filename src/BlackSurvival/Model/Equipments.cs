/*
 * Holds a character's equipped items, keyed by slot and read from JSON under short keys, and
 * answers queries about them. Lookups go through GetEquipItem for one slot or GetAllItems for a
 * copied list. The ammunition methods combine the weapon slot with the trinket slot and count the
 * trinket only when it matches the weapon: a magazine for a gun, a quiver for a bow. Each slot
 * holds at most one item because the dictionary key is (int)ItemType.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BlackSurvival.Model
{
    public class Equipments
    {
        [JsonProperty("itc")]
        public int itemCount;
        
        [JsonProperty("eqp")]
        public Dictionary<int, FieldItem> equips;

        private FieldItem pTrinketItem;
        private FieldItem pItem;

        public Equipments()
        {
            equips = new Dictionary<int, FieldItem>();
        }

        public bool HaveItem(int item)
        {
            foreach (FieldItem equip in equips.Values)
            {
                // Matches on the item field, as FindFieldItem does, not on ItemData.code as Find
                // does.
                if (equip.item == item)
                {
                    return true;
                }
            }
            return false;
        }

		public FieldItem Find (int itemCode)
		{
			// Searches a copy of the equipped items by their item data code and returns null when
			// none matches.
			return GetAllItems ().Find(fieldItem => 
				{
					return fieldItem.ItemData.code == itemCode; 
				});
		}


		// 추가로 로딩할수있는 탄환 수 (장착아이템 기준)
		public int LoadableProjectileQuantity()
		{
			// Returns the full loading capacity of the equipped gun or bow plus a matching
			// trinket's capacity, not the rounds currently loaded; e.g. a gun with capacity 6 and
			// a magazine trinket with capacity 10 gives 16.
			FieldItem mainEquipItem = 	GetEquipItem (ItemType.WEAPON);

			if (mainEquipItem == null) { return 0; }

			WeaponType weaponType = mainEquipItem.ItemData.weaponType;

			if (weaponType == WeaponType.GUN)
			{
				int quantity = 	mainEquipItem.ItemData.loadingCapacity;

				FieldItem trinketItem = GetEquipItem (ItemType.TRINKET);

				if (trinketItem != null)
				{
					if (trinketItem.ItemData.IsMagazineItem ())
					{
						quantity += trinketItem.ItemData.loadingCapacity;
					}
				}

				return quantity;
			}
			else if (weaponType == WeaponType.BOW)
			{
				int quantity = mainEquipItem.ItemData.loadingCapacity;

				FieldItem trinketItem = GetEquipItem (ItemType.TRINKET);

				if (trinketItem != null)
				{
					if (trinketItem.ItemData.IsQuiverItem ())
					{
						quantity += trinketItem.ItemData.loadingCapacity;
					}
				}

				return quantity;
			}
			else
			{
				// Thrown and melee weapons report no loading capacity here, unlike in
				// GetProjectileQuantity.
				return 0;
			}
		}

		/// <summary>
		/// Counts the rounds currently loaded, from loadingQuantity on the weapon and on a matching
		/// trinket, rather than the capacity.
		/// </summary>
		public int GetProjectileQuantity()
		{
			FieldItem mainEquipItem = GetEquipItem (ItemType.WEAPON);

			if (mainEquipItem == null) { return 0; }

			WeaponType weaponType = mainEquipItem.ItemData.weaponType;

			if (weaponType == WeaponType.GUN)
			{
				int quantity = mainEquipItem.loadingQuantity;

				FieldItem trinketItem = GetEquipItem (ItemType.TRINKET);

				if (trinketItem != null)
				{

					if (trinketItem.ItemData.IsMagazineItem ())
					{
						ArchLogger.Debug ("총 장착 :(" + trinketItem.ItemData.IsMagazineItem () + ")" + 
							trinketItem.ItemData.trinketType.ToString() + " / 수량" + trinketItem.loadingQuantity);
						// The trinket's loaded amount is cast to int before being added to the
						// weapon's.
						quantity += (int)trinketItem.loadingQuantity;
					}
				}
				return quantity;
			}
			else if (weaponType == WeaponType.BOW)
			{
				int quantity = mainEquipItem.loadingQuantity;

				FieldItem trinketItem = GetEquipItem (ItemType.TRINKET);

				if (trinketItem != null)
				{
					if (trinketItem.ItemData.IsQuiverItem ())
					{
						ArchLogger.Debug ("활 장착 :(" + trinketItem.ItemData.IsMagazineItem () + ")" + 
							trinketItem.ItemData.trinketType.ToString() + " / 수량" + trinketItem.loadingQuantity);
						quantity += (int)trinketItem.loadingQuantity;
					}
				}
				return quantity;
			}
			else if (weaponType == WeaponType.THROW)
			{
				// For thrown weapons the stack quantity of the equipped item is returned instead
				// of a loaded amount.
				return mainEquipItem.quantity;
			}
			
			return 0;
		}

        public void RemoveEquipItem(int itemType)
        {
            // Takes the slot as an int key; removing an empty slot does nothing.
            equips.Remove(itemType);
        }

        public FieldItem GetEquipItem(ItemType _Type)
        {
            // Returns null both when the dictionary is null and when the slot is empty, so callers
            // need only one null check.
            if (equips != null)
            {
                if (equips.ContainsKey((int)_Type))
                {
                    return equips[(int)_Type];
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        public List<FieldItem> GetAllItems()
        {
            // Returns a new list, so callers may sort or filter it without changing the equipped
            // items.
            return equips != null ? new List<FieldItem>(equips.Values) : new List<FieldItem>();
        }

        // 같은 아이템을 장착하고 있는지
        public FieldItem FindFieldItem(int itemCode)
        {
            return GetAllItems().Find(fieldItem =>
            {
                return fieldItem.item == itemCode;
            });
        }

        public bool IsEquip(int itemCode)
        {
            FieldItem findItem = FindFieldItem(itemCode);

            if (findItem == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public string GetFieldItemCode(int itemCode)
        {
            FieldItem fieldItem = FindFieldItem(itemCode);

            if (fieldItem != null)
            {
                return fieldItem.fieldItemCode;
            }

            // Codes that are not equipped give an empty string rather than null.
            return string.Empty;
        }

        public int GetEquipedCount()
        {
            return equips.Count;
        }

        public int GetOverGradeEquipedCount(ItemGrade targetGrade)
        {
            int count = 0;
            foreach (FieldItem equip in equips.Values)
            {
                // The comparison is inclusive, so an item exactly at targetGrade is counted.
                if (equip.ItemData.itemGrade >= targetGrade)
                {
                    count++;
                }
            }
            return count;
        }

        public WeaponType GetEquipedWeaponType()
        {
            FieldItem weapon = GetEquipItem(ItemType.WEAPON);

            if (weapon != null)
            {
                return weapon.ItemData.weaponType;
            }
            else
            {
                // With no weapon equipped, the character is treated as fighting with PUNCH.
                return WeaponType.PUNCH;
            }
        }

        public int GetEquipedNavigationPoint(ItemType itemType)
        {
            FieldItem item = GetEquipItem(itemType);

            if (item != null)
            {
                return item.ItemData.GetNavigationPoint();
            }
            else
            {
                return 0;
            }
        }

        public bool IsWeaponAlmostBroken()
        {
            FieldItem weapon = GetEquipItem(ItemType.WEAPON);
            if (weapon == null)
            {
                return false;
            }
            return weapon.weaponAlmostBroken;
        }

        public bool IsAttachedItemToWeapon(int itemCode)
        {
            FieldItem weapon = GetEquipItem(ItemType.WEAPON);

            if (weapon == null)
            {
                return false;
            }

            // The null and empty checks run first, so Exists is only called on a populated list.
            if(weapon.attachedItem != null && weapon.attachedItem.Count > 0 && weapon.attachedItem.Exists(x => x == itemCode))
            {
                return true;
            }

            return false;
        }

        public bool IsUsableSilencer()
        {
            FieldItem weapon = GetEquipItem(ItemType.WEAPON);
            if(weapon == null)
            {
                return false;
            }
            // Any equipped gun qualifies; the check does not look at attached items.
            if (weapon.ItemData.weaponType == WeaponType.GUN)
            {
                return true;
            }
            return false;
        }
    }
}
