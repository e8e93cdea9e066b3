// Stand-in for TextMesh Pro (TMPro): a text component holding its string.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }
}
