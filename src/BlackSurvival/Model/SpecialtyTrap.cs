/*
 * An action result telling whether traps exist, with their integer codes.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class SpecialtyTrap : ActionResult
    {
        public bool trapExists;
        public List<int> trapList;
    }
}
