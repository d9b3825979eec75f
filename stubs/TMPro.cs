// Stand-in for TextMesh Pro, which can't be had here: only the type the scripts name.
using UnityEngine;

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
    }
}
