// Stand-in for TextMesh Pro (TMPro): text components whose mesh holds a quad for each visible character,
// with only the members that src/ uses.
using System;
using System.Collections.Generic;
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

        Mesh mesh = new Mesh();

        public TMP_TextInfo textInfo { get; private set; } = new TMP_TextInfo();

        // Rebuilds the mesh from the text: a quad of four vertices (a character's cell, centred on the
        // object, left to right) with the text's colour for each visible character.
        public void ForceMeshUpdate()
        {
            float width = fontSize * 0.06f;
            float height = fontSize * 0.1f;
            float left = -width * text.Length / 2f;
            var characters = new TMP_CharacterInfo[text.Length];
            var vertices = new List<Vector3>();
            for (int i = 0; i < text.Length; i++)
            {
                characters[i].vertexIndex = vertices.Count;
                characters[i].isVisible = i < maxVisibleCharacters && !char.IsWhiteSpace(text[i]);
                if (!characters[i].isVisible) continue;
                float x = left + width * i;
                vertices.Add(new Vector3(x, 0f, 0f));
                vertices.Add(new Vector3(x, height, 0f));
                vertices.Add(new Vector3(x + width, height, 0f));
                vertices.Add(new Vector3(x + width, 0f, 0f));
            }
            var colors = new Color32[vertices.Count];
            Array.Fill<Color32>(colors, color);
            mesh.vertices = vertices.ToArray();
            mesh.colors32 = colors;
            textInfo = new TMP_TextInfo
            {
                characterCount = text.Length,
                characterInfo = characters,
                meshInfo = new[] { new TMP_MeshInfo { vertices = vertices.ToArray(), colors32 = (Color32[])colors.Clone(), mesh = mesh } }
            };
        }

        // The given mesh is what the text shows from now on.
        public void UpdateGeometry(Mesh mesh, int index)
        {
            this.mesh = mesh;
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
