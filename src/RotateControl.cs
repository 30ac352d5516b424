using UnityEngine;

/// <summary>
/// 팝업 큰 배경화면 돌아가는거 컨트롤
/// </summary>
public class RotateControl : MonoBehaviour {
    public bool FlagRotate = false, FlagLeft = false;
    public float m_pfRotate_Speed = 5f;

    // Update is called once per frame
    void Update() {
        if (FlagRotate) {
            if (FlagLeft) {
                transform.Rotate(Vector3.forward, m_pfRotate_Speed);
            } else {
                transform.Rotate(Vector3.forward, -m_pfRotate_Speed);
            }
        }
    }

    public void SetRotate(bool flag)
    {
        FlagRotate = flag;
    }
}
