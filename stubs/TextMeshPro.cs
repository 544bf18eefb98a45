// Stand-in for TextMesh Pro (TMPro): text components whose mesh holds a quad for each visible character,
// with only the members that src/ uses.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }

    public class TMP_Text : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;
        public int maxVisibleCharacters = 99999;

        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public void ForceMeshUpdate()
        {
        }

        public void UpdateGeometry(Mesh mesh, int index)
        {
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }

    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int vertexIndex;
        public int materialReferenceIndex;
    }

    public struct TMP_MeshInfo
    {
        public Vector3[] vertices;
        public Color32[] colors32;
        public Mesh mesh;
    }
}
