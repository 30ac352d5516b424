/*
 * Shows a single tooltip with a text and an optional animated arrow, and closes it after a given
 * number of seconds. ShowTooltip restarts the timer coroutine on each call, and Hide stops it
 * before closing. The extension class maps each arrow direction to the arrow's offset and
 * animation direction.
 */
using System.Collections;
using UnityEngine;

public class PanelTooltip : Ingame_Panel<PanelTooltip> {
  public GameObject tooltip;
  public UILabel desc;
  public UpDownEffect arrow;

  public enum ArrowDirection : int {
    NONE,
    BOTTOM,
    TOP,
    LEFT,
    RIGHT,
    BOTTOM_LEFT
  }

  float duration = 3f;
  float currentDuration = 0f;
  IEnumerator showCoroutine;

  override protected void _Awake() {
  }

  /// <summary>
  /// Adds the frame time once per frame until the set duration has passed, then closes the panel.
  /// </summary>
  IEnumerator showForDuration() {
    currentDuration = 0f;

    while (currentDuration < duration) {
      currentDuration += Time.deltaTime;
      yield return new WaitForEndOfFrame();
    }

    close();
  }

  public void ShowTooltip(Vector2 position, string desc, float duration, ArrowDirection arrowDirection) {
    openPopup();

    // The previous timer is stopped so that it cannot close the newly shown tooltip early.
    if (showCoroutine != null) {
      StopCoroutine(showCoroutine);
    }

    tooltip.transform.localPosition = position;
    this.desc.text = desc;
    this.duration = duration;

    tooltip.SetActive(true);

    showCoroutine = showForDuration();
    StartCoroutine(showCoroutine);

    if (arrow != null) {
      // NONE hides the arrow. Any other direction plays it at the offset and direction given by
      // the extension methods below.
      if (arrowDirection == ArrowDirection.NONE) {
        arrow.gameObject.SetActive(false);
      }
      else {
        arrow.Play(arrowDirection.GetPosition(), arrowDirection.GetDirection());
      }
    }
  }

  /// <summary>
  /// Stopping the timer first keeps it from calling close again later.
  /// </summary>
  public void Hide() {
    if (showCoroutine != null) {
      StopCoroutine(showCoroutine);
    }

    close();
  }
}

/// <summary>
/// Any direction not listed in a switch, including NONE, falls back to a zero offset or
/// Direction.NONE.
/// </summary>
public static class TooltipArrowDirectionExtension {
  public static Vector2 GetPosition(this PanelTooltip.ArrowDirection arrow) {
    switch (arrow) {
      case PanelTooltip.ArrowDirection.BOTTOM:
        return new Vector2(0, -150);
      case PanelTooltip.ArrowDirection.TOP:
        return new Vector2(0, -65f);
      case PanelTooltip.ArrowDirection.LEFT:
        return new Vector2(-179.5f, -106.4f);
      case PanelTooltip.ArrowDirection.RIGHT:
        return new Vector2(179.5f, -106.4f);
      case PanelTooltip.ArrowDirection.BOTTOM_LEFT:
        return new Vector2(-139.2f, -150.7f);
      default:
        return Vector2.zero;
    }
  }

  public static UpDownEffect.Direction GetDirection(this PanelTooltip.ArrowDirection arrow) {
    switch (arrow) {
      case PanelTooltip.ArrowDirection.BOTTOM:
      // Both BOTTOM and BOTTOM_LEFT animate downward and differ only in position.
      case PanelTooltip.ArrowDirection.BOTTOM_LEFT:
        return UpDownEffect.Direction.DOWN;
      case PanelTooltip.ArrowDirection.TOP:
        return UpDownEffect.Direction.UP;
      case PanelTooltip.ArrowDirection.LEFT:
        return UpDownEffect.Direction.LEFT;
      case PanelTooltip.ArrowDirection.RIGHT:
        return UpDownEffect.Direction.RIGHT;
      default:
        return UpDownEffect.Direction.NONE;
    }
  }
}
