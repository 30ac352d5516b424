/*
 * Lists the prompt kinds a navigator can show, from full inventory and low stamina to produce or
 * equip hints.
 */
using UnityEngine;

public enum NavigatorType {
	None,
	FullInventory,
	LowStamina,
	ReloadNow,
	SearchProjectileNormal,
	SearchProjectileWarning,
	SearchPresetItem,
	ProduceImmediately,
	ProduceAfterUnequip,
	ProduceAfterUnequipBoth,
	ProduceAfterSearchItem,
	EquipImmediately,
}
