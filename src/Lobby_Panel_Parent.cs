/*
 * Base lobby panel holding two public flags that its subclasses inherit.
 */
using UnityEngine;

public class Lobby_Panel_Parent : MonoBehaviour
{
    public bool isNeedAppearAni = true;
    public bool isBackShadeOn = true;
}
