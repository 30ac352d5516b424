using BlackSurvival.Model;

/// <summary>
/// The navigator's item-type check boxes are named "Check_{category}_{number}" (categories Weapon, Armor,
/// Food, Miscellany in that order; the number is the WeaponType for weapons, 12 for traps, else the
/// ItemType), as NavigatorTargetList.ToggleCheckBox reads them back.
/// </summary>
public static class ItemTypeNavigatorExtension
{
	static readonly string[] categories = { "Weapon", "Armor", "Food", "Miscellany" };

	public static int GetNavigatorCategoryIndex(this ItemType itemType)
	{
		switch (itemType)
		{
			case ItemType.WEAPON:
			case ItemType.TRAP:
				return 0;
			case ItemType.ARM_PROTECTOR:
			case ItemType.CHEST_PROTECTOR:
			case ItemType.HEAD_PROTECTOR:
			case ItemType.LEG_PROTECTOR:
			case ItemType.TRINKET:
				return 1;
			case ItemType.HEALTH_FOOD:
			case ItemType.STAMINA_FOOD:
				return 2;
			default:
				return 3;
		}
	}

	public static string GetNavigatorObejctName(this ItemType itemType, WeaponType weaponType)
	{
		int number = itemType == ItemType.WEAPON ? (int)weaponType : itemType == ItemType.TRAP ? 12 : (int)itemType;
		return string.Format("Check_{0}_{1}", categories[itemType.GetNavigatorCategoryIndex()], number);
	}
}
