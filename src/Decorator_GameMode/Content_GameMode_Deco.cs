/*
 * Each visual part of a game-mode card gets its own IChange: TextDeco writes the name, description
 * and sub-description, LockDeco sets the lock state, ColorDeco sets the text colors, and
 * SpriteDeco sets the background. Each of these leaves the other three calls empty. MultiDeco
 * holds a list of IChange objects and forwards every call to them in the order they were added. A
 * MultiDeco call therefore has an effect only if a deco that handles that part was added with
 * AddDeco first.
 */
using UnityEngine;
using System.Collections.Generic;
using BlackSurvival;
using BlackSurvival.Model;

namespace Decorator_GameMode
{
  class TextDeco : IChange
  {
    public void ChangeText(Lobby_Content_GameMode mode, string name, string dsec, string subDesc)
    {
      mode.ChangeName(name);
      mode.ChangeDesc(dsec);
      mode.ChangeSubDesc(subDesc);
    }

    public void ChangeLock_Wire(Lobby_Content_GameMode mode, bool isLock)
    { }

    public void ChangeColor(Lobby_Content_GameMode mode, Color32 _nameColor, Color32 _descColor)
    { }
		public void ChangeSprtie(Lobby_Content_GameMode mode, string spriteName, string atlasName)
    { }
  }

  class LockDeco : IChange
  {
    public void ChangeLock_Wire(Lobby_Content_GameMode mode, bool isLock)
    {
      mode.ChangeLockStatus(isLock);
    }

    public void ChangeText(Lobby_Content_GameMode mode, string name, string desc, string subDesc)
    { }

    public void ChangeColor(Lobby_Content_GameMode mode, Color32 _nameColor, Color32 _descColor)
    { }
		public void ChangeSprtie(Lobby_Content_GameMode mode, string spriteName, string atlasName)
    { }
	}

  class ColorDeco : IChange
  {
    public void ChangeColor(Lobby_Content_GameMode mode, Color32 _nameColor, Color32 _descColor)
    {
      mode.ChangeTextColor(_nameColor, _descColor);
    }

    public void ChangeLock_Wire(Lobby_Content_GameMode mode, bool isLock)
    { }

    public void ChangeText(Lobby_Content_GameMode mode, string name, string desc, string subDesc)
    { }
		public void ChangeSprtie(Lobby_Content_GameMode mode, string spriteName, string atlasName)
    { }
	}

  class SpriteDeco : IChange
  {
    public void ChangeLock_Wire(Lobby_Content_GameMode mode, bool isLock)
    { }

    public void ChangeText(Lobby_Content_GameMode mode, string name, string desc, string subDesc)
    { }

    public void ChangeColor(Lobby_Content_GameMode mode, Color32 _nameColor, Color32 _descColor)
    { }

    public void ChangeSprtie(Lobby_Content_GameMode mode, string spriteName, string atlasName)
    {
      mode.ChangeBg(spriteName, atlasName);
    }
  }

  public class MultiDeco : IChange
  {
    /// <summary>
    /// The list starts empty, so until AddDeco is called every MultiDeco call does nothing; a deco
    /// added twice applies its change twice.
    /// </summary>
    List<IChange> decoList = new List<IChange>();

    public void ChangeText(Lobby_Content_GameMode mode, string name, string desc, string subDesc)
    {
      foreach(IChange _deco in decoList)
      {
        _deco.ChangeText(mode, name, desc, subDesc);
      }
    }

    public void ChangeLock_Wire(Lobby_Content_GameMode mode, bool isLock)
    {
      foreach (IChange _deco in decoList)
      {
        _deco.ChangeLock_Wire(mode, isLock);
      }
    }

    public void ChangeColor(Lobby_Content_GameMode mode, Color32 _nameColor, Color32 _descColor)
    {
      foreach (IChange _deco in decoList)
      {
        _deco.ChangeColor(mode, _nameColor, _descColor);
      }
    }

    public void ChangeSprtie(Lobby_Content_GameMode mode, string spriteName, string atlasName)
    {
      foreach (IChange _deco in decoList)
      {
        _deco.ChangeSprtie(mode, spriteName, atlasName);
      }
    }

    /// <summary>
    /// Insertion order only matters within a single call; across calls the caller's order decides.
    /// For example, ChangeLock_Wire after ChangeColor replaces the colors, because ChangeLockStatus
    /// also sets the text colors.
    /// </summary>
    public void AddDeco(IChange _deco)
    {
      decoList.Add(_deco);
    }

  }
}
