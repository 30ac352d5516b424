/*
 * Derives league-based values: whether a league is the top one or a herbivore league, the share of
 * gold rewarded, the group name, the next league, the icon name and the normal-mode difficulty
 * choices. Most rules compare the league's integer value against fixed bounds: 25 for the
 * herbivore and reward rules, and 6, 11, 21 and 31 for difficulty. The enum's order and numbering
 * must therefore stay as the code expects. TopLeague is shared mutable state read by IsTopLeague
 * and NextLeague.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BlackSurvival.Model
{
    public static class LeagueExtension
    {
        /// <summary>
        /// Static and writable, so changing it at run time moves both the top-league check and the
        /// cap in NextLeague.
        /// </summary>
        public static League TopLeague = League.DRAGON1;

        public static bool IsTopLeague(this League league)
        {
            return league == TopLeague;
        }
        
        public static bool IsHerbivoreLeague(this League league)
        {
            // Leagues with an integer value up to 25 count as herbivore; CharacterGradeExtension
            // only warns about grades in these leagues.
            return (int)league <= 25;
        }

        /// <summary>
        /// Returns the gold reward percent as four times the league value minus four, floored at
        /// zero, and jumps to 100 above 25.
        /// </summary>
        public static int RewardGoldPercent(this League league)
        {
            if ((int)league > 25) return 100;
            // For example, value 1 gives 0, value 10 gives 36 and value 25 gives 96; value 0 would
            // give -4 and is raised to 0.
            int percent = (((int)league) * 4) - 4;
            // Guards values below 1, where the formula turns negative.
            if (percent < 0) percent = 0;
            return percent;
        }
        
        /// <summary>
        /// Drops the last character of the enum name, so MOUSE5 and MOUSE1 both give MOUSE; names
        /// of one character or less come back unchanged.
        /// </summary>
        public static string ToLeagueGroup(this League league)
        {
            var leagueString = league.ToString();
            if (leagueString.Length <= 1) return leagueString;
            return leagueString.Remove(leagueString.Length - 1);
        }

        /// <summary>
        /// Steps to the next integer value and clamps at TopLeague, so calling it on the top league
        /// returns that same league.
        /// </summary>
        public static League NextLeague(this League league)
        {
            int nextLeagueId = (int)league + 1;

            if (nextLeagueId > (int)TopLeague)
            {
                nextLeagueId = (int)TopLeague;
            }

            return (League)nextLeagueId;
        }


        /// <summary>
        /// Each animal's five tiers share one icon, and NONE gets the placement icon; a value
        /// outside the switch returns an empty string.
        /// </summary>
        public static string GetIconName(this League league)
        {
            switch (league)
            {
                case League.NONE: return "Common_Main_League_Loading_Result_Icon_Placement";
                case League.MOUSE5: return "Common_Main_League_Loading_Result_Icon_mouse";
                case League.MOUSE4: return "Common_Main_League_Loading_Result_Icon_mouse";
                case League.MOUSE3: return "Common_Main_League_Loading_Result_Icon_mouse";
                case League.MOUSE2: return "Common_Main_League_Loading_Result_Icon_mouse";
                case League.MOUSE1: return "Common_Main_League_Loading_Result_Icon_mouse";

                case League.RABBIT5: return "Common_Main_League_Loading_Result_Icon_rabbit";
                case League.RABBIT4: return "Common_Main_League_Loading_Result_Icon_rabbit";
                case League.RABBIT3: return "Common_Main_League_Loading_Result_Icon_rabbit";
                case League.RABBIT2: return "Common_Main_League_Loading_Result_Icon_rabbit";
                case League.RABBIT1: return "Common_Main_League_Loading_Result_Icon_rabbit";

                case League.HORSE5: return "Common_Main_League_Loading_Result_Icon_holse";
                case League.HORSE4: return "Common_Main_League_Loading_Result_Icon_holse";
                case League.HORSE3: return "Common_Main_League_Loading_Result_Icon_holse";
                case League.HORSE2: return "Common_Main_League_Loading_Result_Icon_holse";
                case League.HORSE1: return "Common_Main_League_Loading_Result_Icon_holse";

                case League.BUFFALO5: return "Common_Main_League_Loading_Result_Icon_cow";
                case League.BUFFALO4: return "Common_Main_League_Loading_Result_Icon_cow";
                case League.BUFFALO3: return "Common_Main_League_Loading_Result_Icon_cow";
                case League.BUFFALO2: return "Common_Main_League_Loading_Result_Icon_cow";
                case League.BUFFALO1: return "Common_Main_League_Loading_Result_Icon_cow";

                case League.ELEPHANT5: return "Common_Main_League_Loading_Result_Icon_elipent";
                case League.ELEPHANT4: return "Common_Main_League_Loading_Result_Icon_elipent";
                case League.ELEPHANT3: return "Common_Main_League_Loading_Result_Icon_elipent";
                case League.ELEPHANT2: return "Common_Main_League_Loading_Result_Icon_elipent";
                case League.ELEPHANT1: return "Common_Main_League_Loading_Result_Icon_elipent";
                    
                case League.FOX5: return "Common_Main_League_Loading_Result_Icon_fox";
                case League.FOX4: return "Common_Main_League_Loading_Result_Icon_fox";
                case League.FOX3: return "Common_Main_League_Loading_Result_Icon_fox";
                case League.FOX2: return "Common_Main_League_Loading_Result_Icon_fox";
                case League.FOX1: return "Common_Main_League_Loading_Result_Icon_fox";

                case League.WOLF5: return "Common_Main_League_Loading_Result_Icon_wolf";
                case League.WOLF4: return "Common_Main_League_Loading_Result_Icon_wolf";
                case League.WOLF3: return "Common_Main_League_Loading_Result_Icon_wolf";
                case League.WOLF2: return "Common_Main_League_Loading_Result_Icon_wolf";
                case League.WOLF1: return "Common_Main_League_Loading_Result_Icon_wolf";

                case League.LION5: return "Common_Main_League_Loading_Result_Icon_lion";
                case League.LION4: return "Common_Main_League_Loading_Result_Icon_lion";
                case League.LION3: return "Common_Main_League_Loading_Result_Icon_lion";
                case League.LION2: return "Common_Main_League_Loading_Result_Icon_lion";
                case League.LION1: return "Common_Main_League_Loading_Result_Icon_lion";

                case League.BEAR5: return "Common_Main_League_Loading_Result_Icon_bear";
                case League.BEAR4: return "Common_Main_League_Loading_Result_Icon_bear";
                case League.BEAR3: return "Common_Main_League_Loading_Result_Icon_bear";
                case League.BEAR2: return "Common_Main_League_Loading_Result_Icon_bear";
                case League.BEAR1: return "Common_Main_League_Loading_Result_Icon_bear";

                case League.DRAGON5: return "Common_Main_League_Loading_Result_Icon_dragon";
                case League.DRAGON4: return "Common_Main_League_Loading_Result_Icon_dragon";
                case League.DRAGON3: return "Common_Main_League_Loading_Result_Icon_dragon";
                case League.DRAGON2: return "Common_Main_League_Loading_Result_Icon_dragon";
                case League.DRAGON1: return "Common_Main_League_Loading_Result_Icon_dragon";
            }

            return string.Empty;
        }

        /// <summary>
        /// Chooses the difficulties offered in normal mode by league value, giving one or two
        /// adjacent levels in ascending array order.
        /// </summary>
        public static NormalModeDifficulty[] GetDifficulty(this League league)
        {
            // This empty array is always replaced below, so callers always get at least one
            // difficulty.
            NormalModeDifficulty[] ret = new NormalModeDifficulty[0];
            int leagueId = (int)league;

            // Below 6 only Joiner; 6 to 10 Joiner and Beginner; 11 to 20 Beginner and
            // intermediate; 21 to 30 intermediate and Master; 31 and above only Master. For
            // example, value 15 gives Beginner, then intermediate.
            if (leagueId < 6)
            {
                ret = new NormalModeDifficulty[1];
                ret[0] = NormalModeDifficulty.Joiner;
            }
            else if (6 <= leagueId && leagueId < 11)
            {
                ret = new NormalModeDifficulty[2];
                ret[0] = NormalModeDifficulty.Joiner;
                ret[1] = NormalModeDifficulty.Beginner;
            }
            else if (11 <= leagueId && leagueId < 21)
            {
                ret = new NormalModeDifficulty[2];
                ret[0] = NormalModeDifficulty.Beginner;
                ret[1] = NormalModeDifficulty.intermediate;                
            }
            else if (21 <= leagueId && leagueId < 31)
            {
                ret = new NormalModeDifficulty[2];
                ret[0] = NormalModeDifficulty.intermediate;
                ret[1] = NormalModeDifficulty.Master;
            }
            else
            {
                ret = new NormalModeDifficulty[1];
                ret[0] = NormalModeDifficulty.Master;
            }

            return ret;
        }
    }
}
