/*
 * Lists the status effects a character can carry, numbered 1 to 13 without gaps, with None as
 * zero. Several of them share names with Specialty members, such as Stigma, Judgement and LegShot,
 * but their values differ.
 */
namespace BlackSurvival.Model
{
    public enum StatusEffectType
    {
        None = 0,
        Misfortune = 1,
        //낙인
        Stigma = 2,
        //심판
        Judgement = 3,
        //불공정한 거래
        Unfair_Bargain = 4,
        //맨몸
        Bare_Hands = 5,
        //연소
        Burn = 6,
        //환혹
        Ethereal = 7,
        Alma = 8,
        Duende = 9,
        LegShot = 10,
        Hunting_Trap = 11,
        Arteriotomy = 12,
        Avoid_My_Trap = 13
    }
}
