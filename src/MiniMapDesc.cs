/*
 * Shows on the minimap how many restricted-zone reopenings have been used out of the allowed
 * total, or a fixed message once no more remain.
 */
using UnityEngine;

public class MiniMapDesc : MonoBehaviour
{
    private const int RightWidthMargin = 40;

    public UILabel desc;

	private void Awake()
	{
	}

    public void SetRestrictionStep(int currentStep, int reopenableStep)
    {
        if (currentStep <= reopenableStep)
        {
            // Both steps are shown minus one: currentStep 2 with reopenableStep 3 shows "(1/2)",
            // and step 4 shows the fixed message.
            desc.text = string.Format("{0} ({1}/{2})", LocalizationDB.Dynamic("금지구역 재개방"), (currentStep - 1), (reopenableStep - 1));
            
        }
        else
        {
            desc.text = LocalizationDB.Dynamic("금지구역이 이제 재개방 되지 않습니다.");
        }
    }
}
