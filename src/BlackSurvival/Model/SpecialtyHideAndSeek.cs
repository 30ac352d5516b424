/*
 * An action result saying whether hide and seek found anything, with places as integers and the
 * seconds remaining.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class SpecialtyHideAndSeek : ActionResult
    {
        public bool hideAndSeekFound;
        public List<int> hideAndSeekPlaces;
        public float hideAndSeekRemainSec;
    }
}
