/*
 * The reply to joining a room: its characters, the room key, and an observer flag together with
 * the observer's Character.
 */
namespace BlackSurvival.Model
{
    using System.Collections.Generic;

    public class JoinRoomResult 
    {
        public bool isObserver;
        public Character observer;
        public List<Character> characters;
        public string roomKey;
    }
}
