/*
 * Sets the transfer-to and transfer-from button captions when the object wakes, inserting a fixed
 * target device text into localized formats.
 */
using UnityEngine;
using BlackSurvival.Model;

public class TransferButtonNameResolver : MonoBehaviour {
	string GetTransferTargetDeviceText() {
		return "IOS";
	}

	void Awake() {
		UILabel labelTransferFrom = GameUtil.Bind<UILabel>(transform, "Btn_Detail_CopyTo_AnyDevice/Label_Detail_CopyTo_AnyDevice");
		// Each label is written only when the lookup returns it, so a prefab missing one button
		// still gets the other caption.
		if (labelTransferFrom != null) {
			labelTransferFrom.text = LocalizationDB.StringFormat("{0}로 보내기", GetTransferTargetDeviceText());
		}
		UILabel labelTransferTarget = GameUtil.Bind<UILabel>(transform, "Btn_Detail_LoadTo_AnyDevice/Label_Detail_LoadTo_AnyDevice");
		if (labelTransferTarget != null) {
			labelTransferTarget.text = LocalizationDB.StringFormat("{0}에서 가져오기", GetTransferTargetDeviceText());
		}
	}

}
