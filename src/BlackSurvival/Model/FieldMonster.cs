/*
 * Monster state read from JSON under three-letter keys: its current health, the Monster itself,
 * the items it drops and its CharacterStatus.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BlackSurvival.Model
{
    public class FieldMonster
    {
        [JsonProperty("hel")]
        public float health;

        [JsonProperty("mon")]
        public Monster monster;

        [JsonProperty("dis")]
        public List<FieldItem> dropItems;

        [JsonProperty("stt")]
        public CharacterStatus Status;

        public FieldMonster()
        {
        }
    }
}
