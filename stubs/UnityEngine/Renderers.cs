// Stand-in for Unity's renderers (SpriteRenderer, Sprite, LineRenderer) and Gizmos: plain data, nothing is drawn.
using System;

namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public bool flipX;
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Sprite()
        {
        }

        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class LineRenderer : Behaviour
    {
        [SerializeField] Vector3[] m_Positions = { new Vector3(0, 0, 0), new Vector3(0, 0, 1) };

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
