using BlackSurvival.Model;

public class CharacterSkillContext_FieldMinimap : CharacterSkillContext {
    public CharacterSkillContext_FieldMinimap(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData) { }

    public override VarietyLocation GetVarietyLocation() {
        return VarietyLocation.Corpse;
    }
}

public class CharacterSkillContext_FieldMinimapPublic : CharacterSkillContext {
    public CharacterSkillContext_FieldMinimapPublic(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData) { }

    public override bool CheckEnable(BattleUserInfo attackTarget) {

        FieldType fieldType = (FieldType)Ingame.inst.player.currentFieldType;

        switch (fieldType) {
            case FieldType.LABORATORY:// 발굴금지구역스킬이 3개인 특정 맵의 경우에는 각 스킬의 조건을 제외한 나머지 스킬을 사용할 수 없기에
            case FieldType.POWCAMP:   // 남아있는 스킬 중 쿨타임이 끝나지 않았더라도 바로 스킬선언이 가능해지도록 수정
                return false;
            default:
                     break;
        }

        return true;
    }

    public override string GetNotiName() {
        return characterSpecialtyData.specialty == Specialty.PEACEMAKER ? LocalizationDB.Dynamic("피스존") : LocalizationDB.Dynamic("발굴금지구역");
    }

    public override VarietyLocation GetVarietyLocation() {
        return VarietyLocation.PublicMark;
    }
}
