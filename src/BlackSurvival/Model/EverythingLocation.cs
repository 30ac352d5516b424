/*
 * Carries one character's view of the map: where it stands, monster, corpse and character counts
 * per field, installed robots, publicly known field statuses and enemy information. No JSON
 * attributes are set, so the serialized names are the field names themselves.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BlackSurvival.Model
{
    public class EverythingLocation
    {
        public FieldCharacter fieldCharacter;
        public long restrictRemainSec;

        // 자신이 위치한곳
        public FieldType meLocation;

        // 필드타입에 따른 몬스터수
        public Dictionary<int, int> monsterLocation;

        // 필드타입에 따른 시체수
        public Dictionary<long, int> corpseLocation;

        // 설치된 로봇
        public Dictionary<int, InstalledRobot> installedRobots; //(int)FieldType

        // 모두에게 공개된 상황
        public List<FieldTypeStatus> publicLocation;

        // 필드타입에 따른 캐릭터 수
        public Dictionary<int, int> fieldTypeAndCharacterCount;

        public List<EnemyInfomation> enemyInformations;
    }
}
