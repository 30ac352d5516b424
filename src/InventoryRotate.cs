/*
 * Turns a six-slot inventory wheel by touch drag and snaps it to one of four rest positions on
 * release. A single scroll value, kept between -0.15 and 1.4 by CircleScroll, is turned into
 * angles by SetScrollValue. The wheel gets minus the value times GlobalConfig.posV3_Init_Inven,
 * and every slot gets plus the same angle. Update sends moved touches through ScrollEvent. A
 * finished touch picks the nearest stop (0.25, 0.5, 0.75 or 1.0) and eases there in a coroutine.
 * SetRotateStatus turns the touch handling on or off.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class InventoryRotate : MonoBehaviourInstance<InventoryRotate> {

    #region Variable
    private const float f_Scrollspeed = 0.03f;

	private const int m_nItemMaxCount = 6;

	private int m_nInventoryMaxCount = 4;

    /// <summary>
    /// Rest stops: SetInventoryPosition and the snap both index into this array, and
    /// CalculateNearPos walks its four entries.
    /// </summary>
    private float[] f_arrAutoScrollNum = { 0.25f, 0.50f, 0.75f, 1.00f };

    private Transform Scroll = null;

    private Transform[] ScrollBox = null;

    private Touch touch;

    private RaycastHit hit;

    private Ray ray;

    private float f_Scrollval = 0.25f;

    private float GetAxisVal = 0f;

    private bool isRotateOn = true;

    private float f_TouchTime = 0.0f;

    private int m_nSelectNearNum = -1;

    private int nTemp = 0;
    #endregion

    protected override void _Awake()
    {
        if (Scroll == null)
        {
            this.Scroll = this.transform.FindChild("InvenScroll");
        }
        // The six children fill the slots that SetScrollValue rotates, one per index below
        // m_nItemMaxCount.
        this.ScrollBox = new Transform[6];
        ScrollBox[0] = this.Scroll.FindChild("Inven_01");
        ScrollBox[1] = this.Scroll.FindChild("Inven_02");
        ScrollBox[2] = this.Scroll.FindChild("Inven_03");
        ScrollBox[3] = this.Scroll.FindChild("Inven_04");
        ScrollBox[4] = this.Scroll.FindChild("Inven_05");
        ScrollBox[5] = this.Scroll.FindChild("Inven_06");
    }


    void Start()
    {
		ScrollEvent(GlobalConfig.InitPos);
        SetInventoryPosition(0);
    }



    #region Function
    public void SetInventoryPosition(int _Select)
    {
        int nSelect = _Select;
        // Maps six slot numbers onto the four stops: 0 and 1 go to 0.25, 2 to 0.5, 3 to 0.75, and
        // 4 and 5 to 1.0. Any other value changes nothing.
        switch (nSelect)
        {
            case 0:
            case 1:
                this.m_nSelectNearNum = 0;
                this.f_Scrollval = f_arrAutoScrollNum[0];
                SetScrollValue(f_arrAutoScrollNum[0]);
                break;
            case 2:
                this.m_nSelectNearNum = 1;
                this.f_Scrollval = f_arrAutoScrollNum[1];
                SetScrollValue(f_arrAutoScrollNum[1]);
                break;
            case 3:
                this.m_nSelectNearNum = 2;
                this.f_Scrollval = f_arrAutoScrollNum[2];
                SetScrollValue(f_arrAutoScrollNum[2]);
                break;
            case 4:
            case 5:
                this.m_nSelectNearNum = 3;
                this.f_Scrollval = f_arrAutoScrollNum[3];
                SetScrollValue(f_arrAutoScrollNum[3]);
                break;
            default:
                break;
        }
    }


    void Update()
    {
        if (!isRotateOn)
            return;

        for (int i = 0; i < Input.touchCount; i++)
        {
            touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Moved)
            {
                ScrollEvent(touch.position);
            }
            if (touch.phase == TouchPhase.Ended)
            {
                SetPosNear();
            }

        }
    }

    void ScrollEvent(Vector3 m_touchEvent)
    {
        ray = Camera.main.ScreenPointToRay(m_touchEvent);
        // Only drags over a collider tagged InventoryCollider scroll. The amount comes from the
        // Mouse Y axis rather than from the touch itself, and values within 0.05 of zero are
        // ignored.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider.gameObject.tag == "InventoryCollider")
        {
            GetAxisVal = Input.GetAxis("Mouse Y");
            if (GetAxisVal > 0.05f)
            {
                CircleScroll(GetAxisVal);
            }
            else if (GetAxisVal < -0.05f)
            {
                CircleScroll(GetAxisVal);
            }
        }
    }

	void CircleScroll(float m_val)
	{
		// An axis value of 2 adds 0.06. The clamp lets the wheel go slightly past the end stops,
		// but no further.
		f_Scrollval += m_val * f_Scrollspeed;
		
		if(f_Scrollval > 1.4){
            f_Scrollval = 1.4f;
        }
        else if(f_Scrollval < -0.15){
            f_Scrollval = -0.15f;
        }
		SetScrollValue(f_Scrollval);
    }


    /// <summary>
    /// In TouchEnd - 손을 뗄때 , 해당 위치를 기반으로 CoRoutine으로 이동 애니메이션을 움직인다.
    /// </summary>
    void SetPosNear()
    {
        // Start's SetInventoryPosition(0) has already set m_nSelectNearNum to 0, so the check
        // below passes on every release.
        CalculateNearPos(f_Scrollval);

        if (m_nSelectNearNum >= 0)
        {
            StartCoroutine(Move2NearPos(f_Scrollval));
        }
    }

    /// <summary>
    /// First = Coroutine Move position
    /// Last = Member Variable Setting Right Value
    /// </summary>
    IEnumerator Move2NearPos(float m_val)
    {
        float fDistance;

		for (int nCount = 0; nCount < m_nItemMaxCount ; nCount++)
        {
            // Each frame covers 30% of the remaining distance. Going from 0.40 towards 0.50, the
            // value runs 0.43, 0.451, and so on. After six frames about 12% of the gap remains,
            // which the exact set below closes.
            fDistance = f_arrAutoScrollNum[m_nSelectNearNum] - m_val;
            m_val += fDistance * 0.3f;
            SetScrollValue(m_val);
            yield return null;
        }
        this.f_Scrollval = f_arrAutoScrollNum[m_nSelectNearNum];
        SetScrollValue(f_arrAutoScrollNum[m_nSelectNearNum]);
    }

    void SetScrollValue(float fValue)
    {
        // The wheel and each slot get opposite angles of the same size.
        Scroll.localEulerAngles = fValue * -GlobalConfig.posV3_Init_Inven;

		for (int idx = 0; idx < m_nItemMaxCount; idx++)
		{
            ScrollBox[idx].localEulerAngles = GlobalConfig.posV3_Init_Inven * fValue;
        }

    }

    void CalculateNearPos(float m_ScrollValue)
    {
        this.nTemp = -1;
        // Starting the best distance at 1 accepts any stop closer than 1. The clamp keeps the
        // value within 0.4 of a stop, so one is always found. Because the comparison is strict, a
        // tie keeps the earlier stop. For example, 0.62 is 0.12 from 0.5 and 0.13 from 0.75, so
        // index 1 is chosen.
        float fABS = 1;
        float fTempValue = 1;

		for (int nCount = 0; nCount < m_nInventoryMaxCount; nCount++)
        {
            fTempValue = m_ScrollValue - f_arrAutoScrollNum[nCount];
            if (fABS > Mathf.Abs(fTempValue))
            {
                fABS = Mathf.Abs(fTempValue);
                this.nTemp = nCount;
            }
        }

        if (this.nTemp != -1)
        {
            this.m_nSelectNearNum = this.nTemp;
        }
    }
    #endregion



    #region Inventory_Get_Set
    /// <summary>
    ///  Inventory 터치 Flag On - off 관련
    /// </summary>
    public void SetRotateStatus(bool flagOn = true)
    {
        // While this is off, Update returns at once, so drags neither scroll nor snap.
        this.isRotateOn = flagOn;
    }

    #endregion
}
