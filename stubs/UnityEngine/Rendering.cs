// Stand-in for Unity's colours, materials and renderers (not a renderer): they only keep their values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1f, 0f, 0f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color blue => new Color(0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
        public static Color magenta => new Color(1f, 0f, 1f);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        /// <summary>
        /// Host part, for the start's show; a colour never set reads as RGBA(0, 0, 0, 0).
        /// </summary>
        public Color GetColor(string name)
        {
            return colors.GetValueOrDefault(name);
        }
    }

    /// <summary>
    /// One material per renderer: setting material sets sharedMaterial.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        public Material material
        {
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public float startWidth, endWidth, widthMultiplier = 1f;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        /// <summary>
        /// Host part, for the start's show.
        /// </summary>
        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }
}
