/*
 * Drives a panel of three scenario choice buttons, each paired with a clue type. SetupClueQuestion
 * fills a slot by zero-based index. A click arrives in SelectQuestion, which reads a one-based
 * number from the clicked object's name, runs the stored clue's action and closes the panel.
 * _Awake must run first, because it builds both arrays.
 */
using UnityEngine;
using BlackSurvival;

public class Ingame_Choices : Ingame_Panel<Ingame_Choices>
{

    //상호작용 Object
    GameObject objSelect;

    //분기 처리

    ClueType[] Clues;

    ScenarioSelectBtn[] arrSelecBtn;

    public struct ScenarioSelectBtn
    {
        GameObject Parent;
        UILabel Text;
        public ScenarioSelectBtn(Transform _Target)
        {
            Parent = _Target.gameObject;
            Text = _Target.transform.FindChild("Label_Name").GetComponent<UILabel>();
        }
        public ScenarioSelectBtn(GameObject _Target)
        {
            Parent = _Target;
            Text = _Target.transform.FindChild("Label_Name").GetComponent<UILabel>();
        }

        public void SetActive(bool _flag)
        {
            Parent.SetActive(_flag);
        }

        /// <summary>
        /// An empty string hides the button and any other text shows it again, so passing no
        /// question removes that choice.
        /// </summary>
        public void SetTextMsg(string _szText)
        {
            if (_szText == string.Empty)
                SetActive(false);
            else if (!Parent.activeSelf)
                SetActive(true);

            Text.text = _szText;
        }
    }


    protected override void _Awake()
    {
        Clues = new ClueType[3];
        arrSelecBtn = new ScenarioSelectBtn[3];

        arrSelecBtn[0] = new ScenarioSelectBtn(this.transform.FindChild("Select_01"));
        arrSelecBtn[1] = new ScenarioSelectBtn(this.transform.FindChild("Select_02"));
        arrSelecBtn[2] = new ScenarioSelectBtn(this.transform.FindChild("Select_03"));
    }

    /// <summary>
    /// _Select is zero-based (0 to 2), in the same order as Select_01 to Select_03 built in _Awake.
    /// </summary>
    public void SetupClueQuestion(int _Select, string _Question = "", ClueType _Clue = ClueType.NONE)
    {
        ArchLogger.Log(string.Format("CLUE SETUP {0} :: {1} || {2}", _Select, _Question, _Clue));

        arrSelecBtn[_Select].SetTextMsg(_Question);
        Clues[_Select] = _Clue;
    }



    // 선택 행위
    public void SelectQuestion(GameObject _Target)
    {
        int nSelect;

        // A button named Select_02 splits into Select and 02, giving 2.
        string[] _splits = _Target.name.Split('_');
        int.TryParse(_splits[1], out nSelect);

        ExcuteSelect(nSelect);
    }

    void ExcuteSelect(int _nSelect)
    {
        ArchLogger.Log("ExcuteSelect::" + _nSelect);
        // The parsed number is one-based, so 2 reads Clues[1], the clue stored with _Select 1.
        ClueType _Exce = Clues[_nSelect - 1];

        switch (_Exce)
        {
            case ClueType.NONE:
                ArchLogger.Log("NOTHING HAPPEN");
                break;

            case ClueType.PASSCODE:
                ArchLogger.Log("USE PASSCODE");

                if (Ingame_Socket.Instance != null)
                    Ingame_Socket.Instance.ShowPassCodeEnter();
                break;
        }
        close();
    }
}
