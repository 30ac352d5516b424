/*
 * One item instance in a match (carried, equipped, found, remembered), under short JSON keys: the
 * item code, the match-wide instance code, the units in the stack, the rounds loaded in a gun or
 * bow, the codes attached to a weapon, and whether the weapon is about to break. Its row comes
 * from GameDB.item by the item code.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class FieldItem
    {
        [JsonProperty("itm")] public int item;
        [JsonProperty("fic")] public string fieldItemCode;
        [JsonProperty("qty")] public int quantity;
        [JsonProperty("lqt")] public int loadingQuantity;
        [JsonProperty("ati")] public List<int> attachedItem;
        [JsonProperty("wab")] public bool weaponAlmostBroken;

        [JsonIgnore] public ItemData ItemData { get { return GameDB.item.Find(item); } }

        /// <summary>A copy that shares nothing with this one, returned as object as a clone is.</summary>
        public object DeepCopy()
        {
            FieldItem copy = (FieldItem)this.MemberwiseClone();
            copy.attachedItem = attachedItem == null ? null : new List<int>(attachedItem);
            return copy;
        }

        /// <summary>The name in its grade's colour, with the units when the stack holds more than one.</summary>
        public string GetFieldCompleteName()
        {
            string name = ItemData.GetItemColorName();
            return quantity > 1 ? string.Format("{0} x{1}", name, quantity) : name;
        }

        /// <summary>The item's stat line.</summary>
        public string GetFieldActivePoint()
        {
            return ItemData.GetCompletePoint();
        }

        /// <summary>The stat line, with the loaded rounds for a gun or bow.</summary>
        public string GetFieldCompletePoint()
        {
            WeaponType weaponType = ItemData.weaponType;
            if (weaponType == WeaponType.GUN || weaponType == WeaponType.BOW)
            {
                return string.Format("{0} ({1})", ItemData.GetCompletePoint(), loadingQuantity);
            }
            return ItemData.GetCompletePoint();
        }
    }
}
