// Stand-in for UnityEngine.UI (uGUI): only the InputField text that the Helpshift test panel reads.
namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}
