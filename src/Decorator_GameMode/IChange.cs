/*
 * One change a game mode's decorator makes to a mode card; MultiDeco applies several in turn.
 */
using UnityEngine;

namespace Decorator_GameMode
{
  public interface IChange
  {
    void ChangeText(Lobby_Content_GameMode mode, string name, string desc, string subDesc);
    void ChangeLock_Wire(Lobby_Content_GameMode mode, bool isLock);
    void ChangeColor(Lobby_Content_GameMode mode, Color32 _nameColor, Color32 _descColor);
    void ChangeSprtie(Lobby_Content_GameMode mode, string spriteName, string atlasName);
  }
}
