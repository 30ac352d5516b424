/*
 * Holds the player's carried items under short JSON keys and answers queries over them: presence
 * lookups, ammo totals per weapon, which items can be crafted, and whether a new item fits.
 * Crafting queries first merge the carried list with optional equipment into a fresh list, gather
 * every item any belonging can lead to, then keep those whose materials are all present in that
 * same merged list. Capacity counts entries rather than units, so an add succeeds either through a
 * free slot or by fitting into existing stacks of the same item code.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class Inventory
    {
        /// <summary>
        /// Number of slots; it is compared with the count of FieldItems entries, so each stack
        /// takes one slot whatever its quantity.
        /// </summary>
        [JsonProperty("cpc")]
        public int capacity;

        [JsonProperty("fos")]
        public List<FieldItem> FieldItems;

        /// <summary>
        /// Starts with an empty list so the lookups below can run before any items arrive.
        /// </summary>
        public Inventory()
        {
            this.FieldItems = new List<FieldItem>();
        }

        /// <summary>
        /// True when any entry has this numeric item code, regardless of its quantity.
        /// </summary>
        public bool HaveItem(int itemCode)
        {
            return this.FieldItems.Find((FieldItem target) => target.item == itemCode) != null;
        }

        /// <summary>
        /// Same check, matching the string fieldItemCode instead of the numeric item code.
        /// </summary>
        public bool HaveItem(string fieldItemCode)
        {
            return this.FieldItems.Find((FieldItem target) => target.fieldItemCode == fieldItemCode) != null;
        }

        /// <summary>
        /// Returns a new list holding each entry once in first-seen order; duplicates are judged by
        /// List.Contains, so by Equals, and a null FieldItems gives an empty list.
        /// </summary>
        public List<FieldItem> GetAllItems()
        {
            List<FieldItem> list = new List<FieldItem>();
            if (FieldItems != null)
            {
                for (int i = 0; i < FieldItems.Count; i++)
                {
                    if (!list.Contains(FieldItems[i]))
                    {
                        list.Add(FieldItems[i]);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the first entry with this code, or null; when one item is split over several
        /// stacks only the first stack comes back.
        /// </summary>
        public FieldItem Find(int itemCode)
        {
            return this.FieldItems.Find((FieldItem target) => target.item == itemCode);
        }

        /// <summary>
        /// Picks the ammo stack for a weapon: bullets for GUN, arrows for BOW, and null for any
        /// other weapon type or when none is carried. Only the first matching stack is returned, so
        /// use GetProjectileQuantity for totals.
        /// </summary>
        public FieldItem FindProjectileItem(WeaponType weaponType)
        {
            if (weaponType == WeaponType.GUN)
            {
                return this.FieldItems.Find((FieldItem target) => target.ItemData.itemType == ItemType.AMMO_BULLET);
            }
            if (weaponType == WeaponType.BOW)
            {
                return this.FieldItems.Find((FieldItem target) => target.ItemData.itemType == ItemType.AMMO_ARROW);
            }
            return null;
        }

        /// <summary>
        /// Sums quantity over every stack of the matching ammo type. Example: bullet stacks of 30
        /// and 12 give 42 for GUN, while weapon types other than GUN and BOW always give 0.
        /// </summary>
        public int GetProjectileQuantity(WeaponType weaponType)
        {
            int num = 0;
            if (weaponType == WeaponType.GUN)
            {
                List<FieldItem> list = this.FieldItems.FindAll((FieldItem target) => target.ItemData.itemType == ItemType.AMMO_BULLET);
                using (List<FieldItem>.Enumerator enumerator = list.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        FieldItem current = enumerator.Current;
                        num += current.quantity;
                    }
                }
            }
            else if (weaponType == WeaponType.BOW)
            {
                List<FieldItem> list2 = this.FieldItems.FindAll((FieldItem target) => target.ItemData.itemType == ItemType.AMMO_ARROW);
                using (List<FieldItem>.Enumerator enumerator = list2.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        FieldItem current2 = enumerator.Current;
                        num += current2.quantity;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Builds a new list of carried items followed by the given equipment, leaving FieldItems
        /// itself unchanged; null equipment adds nothing.
        /// </summary>
        private List<FieldItem> packageBelongings(List<FieldItem> equipments)
        {
            List<FieldItem> list = new List<FieldItem>();
            list.AddRange(this.FieldItems);
            if (equipments != null)
            {
                list.AddRange(equipments);
            }
            return list;
        }

        /// <summary>
        /// Collects, without duplicates and in first-seen order, every item that any belonging's
        /// ItemData lists as synthesizable; materials are not checked at this step.
        /// </summary>
        private List<ItemData> GetSynthesizableCandidatesInternal(List<FieldItem> belongings)
        {
            List<ItemData> list = new List<ItemData>();
            using (List<FieldItem>.Enumerator enumerator = belongings.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    FieldItem current = enumerator.Current;
                    ItemData itemData = current.ItemData;
                    List<ItemData> synthesizableItems = itemData.GetSynthesizableItems();
                    using (List<ItemData>.Enumerator enumerator2 = synthesizableItems.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            ItemData current2 = enumerator2.Current;
                            if (!list.Contains(current2))
                            {
                                list.Add(current2);
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Lists what the carried and optionally equipped items could lead to, whether or not all
        /// materials are present.
        /// </summary>
        public List<ItemData> GetSynthesizableCandidates(List<FieldItem> equipments = null)
        {
            List<FieldItem> belongings = this.packageBelongings(equipments);
            return GetSynthesizableCandidatesInternal(belongings);
        }

        /// <summary>
        /// Narrows the candidates to those whose materials are all present.
        /// </summary>
        public List<ItemData> GetSynthesizableItems(List<FieldItem> equipments = null)
        {
            List<FieldItem> belongings = this.packageBelongings(equipments);
            List<ItemData> synthesizableCandidatesInternal = this.GetSynthesizableCandidatesInternal(belongings);
            List<ItemData> list = new List<ItemData>();
            using (List<ItemData>.Enumerator enumerator = synthesizableCandidatesInternal.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ItemData current = enumerator.Current;
                    // Materials are checked against the same merged list used to find candidates,
                    // so equipped items count as materials too.
                    if (current.CheckMaterialInFieldItems(belongings))
                    {
                        list.Add(current);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// True when a slot is free or the item fits into existing stacks of the same code; either
        /// path alone is enough.
        /// </summary>
        public bool IsAddableItem(FieldItem item)
        {
            return this.hasEmptyInven() || this.IsStackableItem(item);
        }

        private bool hasEmptyInven()
        {
            // A null list counts as having room; otherwise Count must be strictly below capacity,
            // so capacity 8 with 8 entries means no free slot.
            return this.FieldItems == null || this.capacity > this.FieldItems.Count;
        }

        /// <summary>
        /// Checks whether the incoming quantity fits into the space left in stacks with the same
        /// item code, without taking a new slot. Example with maxInventorOverlapQty 5: a single
        /// stack of 3 accepts 2 but not 3.
        /// </summary>
        private bool IsStackableItem(FieldItem fieldItem)
        {
            List<FieldItem> list = new List<FieldItem>();
            using (List<FieldItem>.Enumerator enumerator = this.FieldItems.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    FieldItem current = enumerator.Current;
                    if (current.item == fieldItem.item)
                    {
                        list.Add(current);
                    }
                }
            }
            if (list.Count > 0)
            {
                // The stack limit comes from the incoming item's ItemData and is applied to every
                // matching stack.
                int maxInventorOverlapQty = fieldItem.ItemData.maxInventorOverlapQty;
                int quantity = fieldItem.quantity;
                if (list.Count == 1)
                {
                    FieldItem item = list[0];
                    if (item.quantity + quantity <= maxInventorOverlapQty)
                    {
                        return true;
                    }
                }
                else
                {
                    // With several stacks the free space is pooled: stacks of 4 and 2 under a
                    // limit of 5 leave 1 + 3 = 4, so a quantity of 4 fits and 5 does not.
                    int num = 0;
                    using (List<FieldItem>.Enumerator enumerator2 = list.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            FieldItem current2 = enumerator2.Current;
                            num += maxInventorOverlapQty - current2.quantity;
                        }
                    }
                    if (quantity <= num)
                    {
                        return true;
                    }
                }
            }
            // No matching stack, or too little room across them, means the item cannot be stacked.
            return false;
        }
    }
}
