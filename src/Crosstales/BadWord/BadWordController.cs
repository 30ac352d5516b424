/*
 * Wraps BadWordManager.ReplaceAll in a component that survives scene loads and is reached through
 * the static Instance. It offers replacement, detection and check-then-replace, each filtering
 * against one named source, "Korean_Chat" by default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosstales.BadWord
{
    public class BadWordController : MonoBehaviour
    {
        private static BadWordController instance;
        public static BadWordController Instance
        {
            get
            {
                return instance;
            }
        }

        public string InputText = string.Empty;

        private void Awake()
        {
            // Only the first Awake to run sets the static instance; later ones leave it unchanged.
            if (Instance == null)
            {
                instance = this;
            }
            DontDestroyOnLoad(gameObject);
        }

        public string Replace(string _inputText, string sourceName = "Korean_Chat")
        {
            string resultText = BadWordManager.ReplaceAll(_inputText, new string[] { sourceName });
            return resultText;
        }

        public bool IsBadWord(string _inputText, string sourceName = "Korean_Chat")
        {
            bool Result = false;

            string resultText = BadWordManager.ReplaceAll(_inputText, new string[] { sourceName });

            // Text counts as bad when the filter changed it at all, so identical output means no
            // match.
            if (resultText != _inputText)
            {
                Result = true;
            }
            else
            {
                Result = false;
            }

            return Result;
        }

        public string CheckAndReplace(string _Text, string sourceName = "Korean_Chat")
        {
            // On a match the text is filtered twice, once inside IsBadWord and again in Replace.
            if (IsBadWord(_Text, sourceName))
            {
                return Replace(_Text, sourceName);
            }
            else
            {
                return _Text;
            }
        }
    }
}
