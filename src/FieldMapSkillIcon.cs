/*
 * Sets up a minimap icon for a field skill. Init resets the size and any rotation, then picks a
 * sprite by skill type and raises the depth by a fixed offset per type. GetSkillType reports the
 * stored type, and RemoveIcon destroys the object at once.
 */
using UnityEngine;

public class FieldMapSkillIcon : MonoBehaviour {

	private UISprite SkillIcon;
	private MinimapSkillType skilltype = MinimapSkillType.None;

	void Awake() {
		SkillIcon = this.GetComponent<UISprite>();
	}
	/// <summary>
	/// SuperEye with mob 0 and None keep whatever sprite is already set.
	/// </summary>
	public void Init(MinimapSkillType type = MinimapSkillType.None, int mob = 0) {

		skilltype = type;
        SkillIcon.SetDimensions(116, 100);
        // Stops rotation left over from an earlier RandomBox setup, so other types stay still.
        if (SkillIcon.GetComponent<RotateControl>()) 
        {
            SkillIcon.GetComponent<RotateControl>().enabled = false;
            SkillIcon.GetComponent<RotateControl>().FlagRotate = false;
        }

        // Depth offsets stack the icons in a fixed order: PeaceZone +1, NoItemSearchZone +2,
        // HieAndSeek +3 and RandomBox +4. These add to the current depth, so a second Init on the
        // same icon raises it further.
        switch (skilltype) {
            case MinimapSkillType.Azael:
                SkillIcon.spriteName = "Ingame_Char_Abil_Icon_001";
                break;
            case MinimapSkillType.SuperEye:
                if (mob != 0) {
                    // mob is zero-padded to three digits, so 7 gives Ingame_Mob_Abil_Icon_007.
                    SkillIcon.spriteName = string.Format("Ingame_Mob_Abil_Icon_{0:000}", mob);
                }
                break;
            case MinimapSkillType.ManlessRobot:
                SkillIcon.spriteName = "Ingame_Char_Abil_Icon_002";
                break;
            case MinimapSkillType.HieAndSeek:
                SkillIcon.spriteName = "Ingame_Char_Abil_Icon_003";
                SkillIcon.MakePixelPerfect();
                SkillIcon.depth += 3; // 발굴금지구역 스킬보다 한칸 위에 뜨도록
                break;
            case MinimapSkillType.PeaceZone:
                SkillIcon.spriteName = "Ingame_Char_Abil_Icon_004";
                SkillIcon.depth += 1;
                break;
            case MinimapSkillType.NoItemSearchZone:
                SkillIcon.spriteName = "Ingame_Char_Abil_Icon_005";
                SkillIcon.depth += 2;
                break;
            case MinimapSkillType.RandomBox:
                SkillIcon.spriteName = "Ingame_Abil_Icon_skill_backlight";
                SkillIcon.MakePixelPerfect();
                SkillIcon.depth += 4;

                // RandomBox adds a RotateControl when none exists, then spins it at speed 2.
                if (!SkillIcon.GetComponent<RotateControl>())                
                   SkillIcon.gameObject.AddComponent<RotateControl>();
                
                SkillIcon.GetComponent<RotateControl>().FlagRotate = true;
                SkillIcon.GetComponent<RotateControl>().m_pfRotate_Speed = 2.0f;
                SkillIcon.GetComponent<RotateControl>().enabled = true;
                break;

        }

	}

    public MinimapSkillType GetSkillType() {
        return skilltype;
    }

	public void RemoveIcon() {
		// DestroyImmediate removes the object at once rather than at the end of the frame.
		DestroyImmediate(this.gameObject);
	}

	public void SetGrayScale(bool isGray) {
		SkillIcon.GrayScale(isGray);
	}
}
